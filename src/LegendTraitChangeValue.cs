/*
 * Legend modifier part that sets one sub-trait to a fixed value on apply. On removal, it sets the
 * trait back to the value listed for it in the character's base parameters.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Legends/LegendsModifiers/LegendsModifiersParts/LegendTraitChangeValue")]
public class LegendTraitChangeValue : LegendModifierPart
{
    [SerializeField] private CharacterSubTrait subTraitToChangeValue;
    [SerializeField] private int traitGotValueSet;
    public override void EffectOnCharacter(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        updateCharacterTrait(ch.character,subTraitToChangeValue, traitGotValueSet);
    }

    public override void EffectOnRemoveFromCharacter(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        // This stays 0 when the base parameters do not list the trait, so removal then sets the
        // trait to 0.
        int oldValue = 0;

        // The first matching entry wins, and traits and traitsValue are read as parallel arrays at
        // the same index.
        for (var i = 0; i < ch.character.charParams.traits.Length; i++)
        {
            if (ch.character.charParams.traits[i] == subTraitToChangeValue)
            {
                oldValue = ch.character.charParams.traitsValue[i];
                break;
            }
        }
        updateCharacterTrait(ch.character,subTraitToChangeValue, oldValue);
    }

    void updateCharacterTrait(Character c, CharacterSubTrait trait, int newValue)
    {
        var traits = c.characterTraits.traits;
        for (var i = 0; i < traits.Length; i++)
        {
            if (traits[i] == trait)
            {
                c.characterTraits.changeTraitValue(i, newValue);
            }
        }
    }
}
