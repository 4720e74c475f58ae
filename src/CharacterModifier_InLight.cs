/*
 * Scales a character's construction, deconstruction and digging work multipliers, need multipliers
 * and suffering bonus by fixed perk values plus a light factor sampled from lightImpactCurve. It
 * also multiplies walker move speed by _movementSpeedMultiplier. The container's timer holds the
 * light factor currently applied, not elapsed time. Each update divides the old factor out and
 * multiplies the new one in, and disable divides out the stored factor together with every fixed
 * perk value. The suffering perk factor can change with the FireEverywhere perk and the
 * character's construction, so the value applied on enable is remembered per container for
 * disable. Removal is requested when LightPoints is exactly zero.
 */
using System.Collections.Generic;
using UnityEngine;
[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Modifiers/CharacterModifier_InLight")]
public class CharacterModifier_InLight : CharacterModifier
{
    /// <summary>
    /// Sampled at LightPoints clamped to 0..2 and divided by 0.5, giving inputs from 0 to 4. For
    /// example, 0.75 light points read the curve at 1.5, and anything above 2 reads it at 4.
    /// </summary>
    [Tooltip("Light multiplier")]
    public AnimationCurve lightImpactCurve;

    [Header("Perks")]
    //<1 -> slower, >1 -> faster, 1 -> base, 2 -> 2 times,
    [Tooltip("Work speed mutlipler")]
    public float workSpeedMultiplier = 1f;
    [Tooltip("Tiredness recover multiplier(<1 to slow the entire process)")]
    public float tirednessRecoverMultiplier = 1f;
    [Tooltip("Needs change multiplier(tiredness excluded)")]
    public float needsChangeMultiplier = 1f;
    [Tooltip("suffering bonus multiplier")]
    public float sufferingBonusMultiplier = 1f;
    [Tooltip("Light trait multiplier (not implemented)")]
    public float lightDarkTraitMultiplier = 1f;
    public float _movementSpeedMultiplier = 1.2f;
    /// <summary>
    /// Keyed by container so each active use of this modifier instance keeps the suffering factor
    /// it applied. Entries are added on enable and removed on disable.
    /// </summary>
    private readonly Dictionary<CharacterModifiers.CharacterModifierContainer, float> appliedSufferingMultipliers = new Dictionary<CharacterModifiers.CharacterModifierContainer, float>();
    public override void onModifierEnable(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        base.onModifierEnable(ch, c);

        float lightValue = ch.character.LightPoints;
        lightValue = Mathf.Clamp(lightValue, 0, 2f);

        float lightChange = lightImpactCurve.Evaluate(lightValue / 0.5f);

        // A zero result is stored but not applied, so disable and update skip dividing it.
        // Negative results are applied and later divided back out like any other value.
        c.timer = lightChange;
        var character = ch.character;

        character.WorkPointConstructingMultiplier *= workSpeedMultiplier;
        character.WorkPointDeconstructingMultiplier *= workSpeedMultiplier;
        character.WorkPointDiggingMultiplier *= workSpeedMultiplier;
        character.needsControl.setSpecialMul(tirednessRecoverMultiplier, CharacterNeedType.TIREDNESS);
        character.needsControl.setSpecialMul(needsChangeMultiplier, CharacterNeedType.THIRST);
        character.needsControl.setSpecialMul(needsChangeMultiplier, CharacterNeedType.HUNGER);
        character.needsControl.setSpecialMul(needsChangeMultiplier, CharacterNeedType.EVACUATION);
        // The applied factor is kept so disable divides by the same value.
        float sufferingMult = GetSufferingMultiplier(ch.character);
        appliedSufferingMultipliers[c] = sufferingMult;
        character.SufferingBonusMultiplier *= sufferingMult;
        ch.walker.moveSpeed *= _movementSpeedMultiplier;
        if (lightChange != 0) setLightMultiplier(lightChange, character);
    }

    public override void onModifierDisable(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        base.onModifierDisable(ch, c);

        float previousLightValue = c.timer;
        if (previousLightValue != 0)
        {
            restoreLightMultiplier(previousLightValue, ch.character);
        }
        var character = ch.character;
        character.WorkPointConstructingMultiplier /= workSpeedMultiplier;
        character.WorkPointDeconstructingMultiplier /= workSpeedMultiplier;
        character.WorkPointDiggingMultiplier /= workSpeedMultiplier;
        character.needsControl.setSpecialMul(1f / tirednessRecoverMultiplier, CharacterNeedType.TIREDNESS);
        character.needsControl.setSpecialMul(1f / needsChangeMultiplier, CharacterNeedType.THIRST);
        character.needsControl.setSpecialMul(1f / needsChangeMultiplier, CharacterNeedType.HUNGER);
        character.needsControl.setSpecialMul(1f / needsChangeMultiplier, CharacterNeedType.EVACUATION);
        float sufferingMult;
        // If no entry exists, the factor is recomputed instead. That matches the enable value only
        // while the perk and construction state are unchanged.
        if (!appliedSufferingMultipliers.TryGetValue(c, out sufferingMult)) sufferingMult = GetSufferingMultiplier(ch.character);
        appliedSufferingMultipliers.Remove(c);
        character.SufferingBonusMultiplier /= sufferingMult;
        ch.walker.moveSpeed /= _movementSpeedMultiplier;
    }
    /// <summary>
    /// Returns 1.5 instead of sufferingBonusMultiplier only when the FireEverywhere perk is active,
    /// the character's current construction has the Fire trait, and that construction holds the
    /// character in one of its user slots (slot index not -1). Otherwise it returns the configured
    /// value.
    /// </summary>
    private float GetSufferingMultiplier(Character ch)
    {
        var suffMult = sufferingBonusMultiplier;
        if (GlobalDataContainer.It.hellProgressController.IsPerkActive(HellProgressPerkName.FireEverywhere))
        {
            var construction = ch.stateController.CurrentConstruction;
            if (construction != null && construction.construct.hasTrait("Fire") && construction.getUserSlotIndex(ch.stateController) != -1) suffMult = 1.5f;
        }
        return suffMult;
    }
    /// <summary>
    /// Inverse of setLightMultiplier for the same value. Neither method touches tiredness, only
    /// thirst, hunger and evacuation.
    /// </summary>
    public void restoreLightMultiplier(float lightValue, Character character)
    {
        var medValue = lightValue;
        character.WorkPointConstructingMultiplier /= medValue;
        character.WorkPointDeconstructingMultiplier /= medValue;
        character.WorkPointDiggingMultiplier /= medValue;
        character.needsControl.setSpecialMul(1f / medValue, CharacterNeedType.THIRST);
        character.needsControl.setSpecialMul(1f / medValue, CharacterNeedType.HUNGER);
        character.needsControl.setSpecialMul(1f / medValue, CharacterNeedType.EVACUATION);
        character.SufferingBonusMultiplier /= medValue;
    }
    public void setLightMultiplier(float newLightValue, Character character)
    {
        var medValue = newLightValue;

        character.WorkPointConstructingMultiplier *= medValue;
        character.WorkPointDeconstructingMultiplier *= medValue;
        character.WorkPointDiggingMultiplier *= medValue;
        character.needsControl.setSpecialMul(medValue, CharacterNeedType.THIRST);
        character.needsControl.setSpecialMul(medValue, CharacterNeedType.HUNGER);
        character.needsControl.setSpecialMul(medValue, CharacterNeedType.EVACUATION);
        character.SufferingBonusMultiplier *= medValue;
    }

    public override void onModifierUpdate(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c, float delta)
    {
        base.onModifierUpdate(ch, c, delta);

        float lightValue = ch.character.LightPoints;
        lightValue = Mathf.Clamp(lightValue, 0, 2f);

        float lightChange = lightImpactCurve.Evaluate(lightValue / 0.5f);

        // Removes the old multiplier before applying the new one so the values never compound.
        // A zero curve result is never applied, so it is never divided back out.
        if (c.timer != 0) restoreLightMultiplier(c.timer, ch.character);

        c.timer = lightChange;

        if (c.timer != 0) setLightMultiplier(c.timer, ch.character);
    }

    public override bool shouldBeRemoved(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        // Exact zero check, so negative LightPoints keep the modifier active while clamping to a
        // curve input of 0.
        if (ch.character.LightPoints == 0) return true;
        return false;
    }

    /// <summary>
    /// Reports the perk-dependent suffering factor computed now, which can differ from the one
    /// stored for the character's container.
    /// </summary>
    public override float getPercMultiplierForSuffering(Character ch)
    {
        return GetSufferingMultiplier(ch);
    }
}
