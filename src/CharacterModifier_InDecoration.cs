/*
 * Scales a character's construction, deconstruction and digging work multipliers, the thirst,
 * hunger and evacuation need multipliers, and the suffering bonus. It uses fixed perk values plus
 * a decoration factor read from decoImpactCurve. The container's timer does not count time here;
 * it holds the decoration factor currently applied. Each update divides the old factor out before
 * multiplying the new one in, and disable divides out whatever is stored. Tiredness gets only the
 * fixed perk value. Removal is requested when DecoPoints is exactly zero.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Modifiers/CharacterModifier_InDecoration")]
public class CharacterModifier_InDecoration : CharacterModifier
{
    /// <summary>
    /// Sampled at DecoPoints clamped to 0..2 and divided by 0.5, so its input spans 0 to 4. For
    /// example, 1.2 deco points read the curve at 2.4.
    /// </summary>
    [Tooltip("deco multiplier")]
    public AnimationCurve decoImpactCurve;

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
    [Tooltip("trait multiplier (not implemented")]
    public float traitMultiplier = 1f;
    public override void onModifierEnable(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        base.onModifierEnable(ch, c);

        float decoValue = ch.character.DecoPoints;
        decoValue = Mathf.Clamp(decoValue, 0, 2f);

        float decoChange = decoImpactCurve.Evaluate(decoValue / 0.5f);
        // A zero or negative curve result becomes 1, a neutral factor that can always be divided
        // back out.
        if (decoChange <= 0) decoChange = 1;
        c.timer = decoChange;
        var character = ch.character;
        character.WorkPointConstructingMultiplier *= workSpeedMultiplier;
        character.WorkPointDeconstructingMultiplier *= workSpeedMultiplier;
        character.WorkPointDiggingMultiplier *= workSpeedMultiplier;
        character.needsControl.setSpecialMul(tirednessRecoverMultiplier, CharacterNeedType.TIREDNESS);
        setNeedsSpecialMul(character, needsChangeMultiplier);
        character.SufferingBonusMultiplier *= sufferingBonusMultiplier;

        setDecoMultiplier(decoChange, character);

    }
    /// <summary>
    /// Applies one multiplier to thirst, hunger and evacuation alike. Callers pass a reciprocal to
    /// take a value back out.
    /// </summary>
    private static void setNeedsSpecialMul(Character character, float changeMultiplier)
    {
        character.needsControl.setSpecialMul(changeMultiplier, CharacterNeedType.THIRST);
        character.needsControl.setSpecialMul(changeMultiplier, CharacterNeedType.HUNGER);
        character.needsControl.setSpecialMul(changeMultiplier, CharacterNeedType.EVACUATION);
    }
    public override void onModifierDisable(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        base.onModifierDisable(ch, c);

        float previousDecoValue = c.timer;
        // A stored 0 would divide by zero, so restoring is skipped. Enable and update replace
        // zero or negative curve results with 1.
        if (previousDecoValue != 0)
        {
            restoreDecoMultiplier(previousDecoValue, ch.character);
        }
        var character = ch.character;
        character.WorkPointConstructingMultiplier /= workSpeedMultiplier;
        character.WorkPointDeconstructingMultiplier /= workSpeedMultiplier;
        character.WorkPointDiggingMultiplier /= workSpeedMultiplier;
        // Reciprocals of the enable values are passed to reverse the earlier setSpecialMul calls.
        character.needsControl.setSpecialMul(1f/tirednessRecoverMultiplier, CharacterNeedType.TIREDNESS);
        setNeedsSpecialMul(character, 1f/needsChangeMultiplier);
        character.SufferingBonusMultiplier /= sufferingBonusMultiplier;
    }
    /// <summary>
    /// Exact inverse of setDecoMultiplier for the same value, so it must only receive a factor that
    /// was applied before.
    /// </summary>
    public void restoreDecoMultiplier(float decoValue, Character character)
    {
        var medValue = decoValue;
        character.WorkPointConstructingMultiplier /= medValue;
        character.WorkPointDeconstructingMultiplier /= medValue;
        character.WorkPointDiggingMultiplier /= medValue;
        setNeedsSpecialMul(character, 1f/medValue);
        character.SufferingBonusMultiplier /= medValue;
    }
    public void setDecoMultiplier(float newDecoValue, Character character)
    {
        var medValue = newDecoValue;

        character.WorkPointConstructingMultiplier *= medValue;
        character.WorkPointDeconstructingMultiplier *= medValue;
        character.WorkPointDiggingMultiplier *= medValue;
        setNeedsSpecialMul(character, medValue);
        character.SufferingBonusMultiplier *= medValue;
    }

    public override void onModifierUpdate(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c, float delta)
    {
        base.onModifierUpdate(ch, c, delta);

        float decoValue = ch.character.DecoPoints;
        decoValue = Mathf.Clamp(decoValue, 0, 2f);

        // The old factor stored in the timer is divided out before the new one is written, so
        // factors never stack across updates.
        float decoChange = decoImpactCurve.Evaluate(decoValue / 0.5f);

        restoreDecoMultiplier(c.timer, ch.character);

        if (decoChange <= 0) decoChange = 1;
        c.timer = decoChange;

        setDecoMultiplier(decoChange, ch.character);
    }

    public override bool shouldBeRemoved(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        // This is an exact equality test. Any positive or negative DecoPoints keeps the modifier,
        // even though negative values clamp to a curve input of 0.
        if (ch.character.DecoPoints == 0) return true;
        return false;
    }

    /// <summary>
    /// Reports only the fixed perk value, not the decoration factor that is also folded into
    /// SufferingBonusMultiplier.
    /// </summary>
    public override float getPercMultiplierForSuffering(Character ch)
    {
        return sufferingBonusMultiplier;
    }

}
