/*
 * Legend modifier part that hands its need multipliers to the character's needs control on apply,
 * and clears the legend-sourced multipliers on removal.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Legends/LegendsModifiers/LegendsModifiersParts/LegendChangeNeedMultiplier")]
public class LegendChangeNeedMultiplier : LegendModifierPart
{
    /// <summary>
    /// The array is passed whole, so the order of its entries must match what
    /// setNeedsMultipllierFromModifier expects.
    /// </summary>
    [SerializeField] private float[] needsMultiplier = new float[4];
    public override void EffectOnCharacter(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        ch.character.needsControl.setNeedsMultipllierFromModifier(needsMultiplier);
    }

    public override void EffectOnRemoveFromCharacter(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        ch.character.needsControl.clearNeedMultiplierFromLegend();
    }
}
