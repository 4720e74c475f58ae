/*
 * Modifier part that sets the character's devil digging multiplier to the configured value while
 * applied.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Devils/DevilsModifiers/DevilsEffects/DiggingDevilEffectPart")]
public class DiggingDevilEffectPart : LegendModifierPart
{
    [SerializeField] float diggingMultiplier = 1;

    public override void EffectOnCharacter(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        ch.character.characterValuesSpeed.setDiggingMultiplierFromDevil(diggingMultiplier);
    }

    public override void EffectOnRemoveFromCharacter(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        // Writes the neutral 1 rather than undoing its own value, whatever else set the multiplier
        // in the meantime.
        ch.character.characterValuesSpeed.setDiggingMultiplierFromDevil(1f);
    }
}
