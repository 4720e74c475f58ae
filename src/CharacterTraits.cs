/*
 * Keeps a character's traits in three parallel arrays indexed alike: the trait, its base value and
 * a multiplier; the effective value is the product of the last two. Base values set through
 * changeTraitValue are clamped to 0–250. importValuesFromParams clones the source arrays, so later
 * element edits leave the parameters untouched. AddTrait grows all three arrays together to keep
 * the indices aligned.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CharacterTraits {

    public CharacterSubTrait[] traits;
    public int[] traitsValue;
    public float[] traitsValue_Mul;

    private int minValue = 0;
    private int maxValue = 250;

    public void importValuesFromParams(CharacterParameters charParams) {
        traits = (CharacterSubTrait[])charParams.traits.Clone();
        traitsValue = (int[])charParams.traitsValue.Clone();
        traitsValue_Mul = (float[])charParams.traitsValue_Mul.Clone();
    }

    public void changeTraitValue(int traitIndex, int newValue) {
        traitsValue[traitIndex] = Mathf.Clamp(newValue, minValue, maxValue);
    }

    /// <summary>
    /// Multipliers are not clamped.
    /// </summary>
    public void changeTraitValueMultiplier(int traitIndex, float newValue) {
        traitsValue_Mul[traitIndex] = newValue;
    }

    public float getTraitsValue(int index) {
        // The product can pass the base cap; for example, 200 × 1.5 gives 300.
        return traitsValue[index] * traitsValue_Mul[index];
    }

    public void resetTraitMul() {
        for (int i = 0; i < traitsValue_Mul.Length; i++) {
            traitsValue_Mul[i] = 1;
        }
    }

    /// <summary>
    /// Matches by id and returns the first matching index, or -1.
    /// </summary>
    public int hasTrait(CharacterSubTrait trait) {
        for (int i = 0; i < traits.Length; i++) {
            if (traits[i].id == trait.id) return i;
        }
        return -1;
    }

    public int hasTrait(string traitName) {
        for (int i = 0; i < traits.Length; i++) {
            if (traits[i].subTraitName.Equals(traitName)) return i;
        }
        return -1;
    }

    /// <summary>
    /// Builds arrays one slot longer, copies the old entries and appends the trait looked up in the
    /// main settings with multiplier 1. changeTraitValue then reclamps the value, so 300 is stored
    /// as 250. A name already present is added again, and hasTrait returns the earlier entry.
    /// </summary>
    public void AddTrait(string traitName, int value) {
        int newArrayLength = traits.Length + 1;

        CharacterSubTrait[] newTraits = new CharacterSubTrait[newArrayLength];
        int[] newTraitsValue = new int[newArrayLength];
        float[] newTraitsValueMul = new float[newArrayLength];

        CharacterSubTrait newTrait;

        for (int i = 0; i < newArrayLength - 1; i++) {
            newTraitsValue[i] = traitsValue[i];
            newTraitsValueMul[i] = traitsValue_Mul[i];
            newTraits[i] = traits[i];
        }
        
        newTrait = GlobalDataContainer.It.mainSettings.GetCharacterTrait(traitName);
        newTraits[newArrayLength - 1] = newTrait;
        newTraitsValue[newArrayLength - 1] = value;
        newTraitsValueMul[newArrayLength - 1] = 1f;

        traits = newTraits;
        traitsValue = newTraitsValue;
        traitsValue_Mul = newTraitsValueMul;
        
        changeTraitValue(newArrayLength - 1, value);

    }
}
