/*
 * Legend modifier that returns a configurable suffering multiplier (default -1), adds nothing from
 * base values, and on enable sets the sin multiplier of hunger, evacuation, thirst and tiredness
 * to 0.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Legends/LegendsModifiers/DalaiLamaLegendModifier")]
public class DalaiLamaLegendModifier : LegendModifier
{
    [SerializeField]
    private float surfferingMultiplier = -1;

    public override float getPercMultiplierForSuffering(Character ch)
    {
        return surfferingMultiplier;
    }

    public override float addFromBaseValuePerc(float baseValue)
    {
        return 0;
    }

    /// <summary>
    /// This override does not call base.onModifierEnable, so the parts' EffectOnCharacter does not
    /// run for this modifier.
    /// </summary>
    public override void onModifierEnable(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        ch.character.needsControl.getNeed(CharacterNeedType.HUNGER).NeedMultiplierSin = 0;
        ch.character.needsControl.getNeed(CharacterNeedType.EVACUATION).NeedMultiplierSin = 0;
        ch.character.needsControl.getNeed(CharacterNeedType.THIRST).NeedMultiplierSin = 0;
        ch.character.needsControl.getNeed(CharacterNeedType.TIREDNESS).NeedMultiplierSin = 0;
    }
}
