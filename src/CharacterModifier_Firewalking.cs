/*
 * Multiplies walker move speed by 1.4 while active and divides it back on disable. The container
 * timer adds up update deltas, and removal is requested once it reaches 1 second.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Modifiers/CharacterModifier_Firewalking")]
public class CharacterModifier_Firewalking : CharacterModifier
{
    public override void onModifierEnable(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        base.onModifierEnable(ch, c);
        ch.walker.moveSpeed *= 1.4f;
    }

    public override void onModifierDisable(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        base.onModifierDisable(ch, c);
        ch.walker.moveSpeed /= 1.4f;
    }

    public override void onModifierUpdate(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c, float delta)
    {
        base.onModifierUpdate(ch, c, delta);

        c.timer += delta;
    }

    public override bool shouldBeRemoved(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        // The first update whose accumulated delta reaches 1 makes removal due, so a single long
        // frame can end it at once.
        if (c.timer >= 1)
        {
            return true;
        }

        return false;
    }
}
