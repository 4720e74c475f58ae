/*
 * Legend modifier part that adds addValue to one sub-trait on apply and subtracts it on removal.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Legends/LegendsModifiers/LegendsModifiersParts/LegendTraitAddValue")]
public class LegendTraitAddValue : LegendModifierPart
{
    [SerializeField] private CharacterSubTrait subTraitToChangeValue;
    [SerializeField] private int addValue;
    [SerializeField] private bool isEve;
    public override void EffectOnCharacter(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        updateCharacterTrait(ch.character,subTraitToChangeValue, addValue);
    }

    public override void EffectOnRemoveFromCharacter(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        updateCharacterTrait(ch.character,subTraitToChangeValue, -addValue);
    }

    /// <summary>
    /// Every slot whose trait equals the target is changed, not just the first. The current value
    /// is truncated to int first. With isEve true, the value instead gains half of itself by
    /// integer division, so 7 becomes 10.
    /// </summary>
    void updateCharacterTrait(Character c, CharacterSubTrait trait, int addValue, bool isEve = false)
    {
        var traits = c.characterTraits.traits;
        for (var i = 0; i < traits.Length; i++)
        {
            if (traits[i] == trait)
            {
                int newValue = (int)c.characterTraits.getTraitsValue(i);
                if (!isEve)
                    newValue += addValue;
                else
                    newValue += (newValue / 2);
                c.characterTraits.changeTraitValue(i, newValue);
            }
        }
    }
}
