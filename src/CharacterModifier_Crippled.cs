/*
 * Cuts the character's walk speed to a quarter for two seconds. It then restores the speed and
 * grants one essence.
 */
using UnityEngine;


[CreateAssetMenuAttribute(menuName = "HellAssets/Data/Characters/Modifiers/CharacterModifier_Crippled")]
public class CharacterModifier_Crippled : CharacterModifier
{
    public override void onModifierEnable(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        base.onModifierEnable(ch, c);

        // Dividing by 0.25 on disable undoes this: 4 becomes 1, then 4 again, if nothing else
        // changed moveSpeed in between.
        ch.walker.moveSpeed *= .25f;
    }

    public override void onModifierDisable(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        base.onModifierDisable(ch, c);

        ch.walker.moveSpeed /= .25f;

        // The essence goes into the global store, the resource UI is refreshed, and the gain is
        // also recorded on the character.
        var resCon = GlobalDataContainer.It.resourcesControl;
        resCon.resourceData.add(ResourceType.ESSENCE, 1);
        resCon.updateUI();
        ch.character.AddResourceInfo(ResourceType.ESSENCE, 1);
    }

    public override void onModifierUpdate(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c, float delta)
    {
        base.onModifierUpdate(ch, c, delta);
        c.timer += delta;
    }

    public override bool shouldBeRemoved(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        // The length is fixed at 2 seconds and is not configurable, unlike the other timed
        // modifiers.
        return c.timer>=2;
    }
}
