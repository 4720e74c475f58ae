/*
 * Reports percMultiplier as its suffering multiplier and requests removal as soon as any of needs
 * 0 to 3 is not in acceptable status.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "HellAssets/Data/Characters/Modifiers/CharacterModifier_ProtectMe")]
public class CharacterModifier_ProtectMe : CharacterModifier
{
    [Header("Przez ile mnożymy bazowo wyliczone cierpienie")]
    public float percMultiplier = 1f;

    public override bool shouldBeRemoved(CharacterStateController c, CharacterModifiers.CharacterModifierContainer container)
    {
        Character character = c.character;
        // Checked in order, and the first need outside acceptable status ends the modifier, so it
        // lasts only while all four are acceptable.
        if (!character.needsControl.needs[0].isInAcceptableStatus()) return true;
        if (!character.needsControl.needs[1].isInAcceptableStatus()) return true;
        if (!character.needsControl.needs[2].isInAcceptableStatus()) return true;
        if (!character.needsControl.needs[3].isInAcceptableStatus()) return true;
        return false;
    }

    public override float getPercMultiplierForSuffering(Character ch)
    {
        return percMultiplier;
    }
}
