/*
 * Multiplies walker move speed by _movementSpeedMultiplier on enable and divides it back on
 * disable. It also reports _sufferingBonusMultiplier as its suffering multiplier.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "HellAssets/Data/Characters/Modifiers/CharacterModifier_JollyAtmosphere")]
public class CharacterModifier_JollyAtmosphere : CharacterModifier
{
    [Header("Perks")]
    [Tooltip("Movement speed mutlipler")]
    public float _movementSpeedMultiplier = 1f;
    [Tooltip("Suffering bonus multiplier")]
    public float _sufferingBonusMultiplier = 1f;

    /// <summary>
    /// Returned as is, whatever character is passed in.
    /// </summary>
    public override float getPercMultiplierForSuffering(Character ch)
    {
        return _sufferingBonusMultiplier;
    }

    public override void onModifierEnable(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        ch.walker.moveSpeed *= _movementSpeedMultiplier;

    }

    public override void onModifierDisable(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        ch.walker.moveSpeed /= _movementSpeedMultiplier;
    }

    /// <summary>
    /// Never asks to be removed, so the speed factor stays in place until onModifierDisable runs.
    /// </summary>
    public override bool shouldBeRemoved(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        return false;
    }
}
