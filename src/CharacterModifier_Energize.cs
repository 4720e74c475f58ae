/*
 * Multiplies walker move speed by 1.5 while active and divides it back on disable. The container
 * timer adds up update deltas, and removal is requested once it reaches 10.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Modifiers/CharacterModifier_Energize")]
public class CharacterModifier_Energize : CharacterModifier
{
    public override void onModifierEnable(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        base.onModifierEnable(ch, c);
        ch.walker.moveSpeed *= 1.5f;
    }

    public override void onModifierDisable(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        base.onModifierDisable(ch, c);
        ch.walker.moveSpeed /= 1.5f;
    }

    public override void onModifierUpdate(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c, float delta)
    {
        base.onModifierUpdate(ch, c, delta);

        c.timer += delta;
    }

    public override bool shouldBeRemoved(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        // The comparison uses the accumulated deltas, so the effect lasts at least ten seconds and
        // can run past that by up to one update.
        if (c.timer >= 10)
        {
            return true;
        }

        return false;
    }
}
