/*
 * Legend modifier part that sets the market's special-offer reload time reduction to _SubTime
 * while applied. Removal writes 0 instead of subtracting, so the field is cleared whatever else
 * had set it.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Legends/LegendsModifiers/LegendsModifiersParts/LegendChangeMarketTimes")]
public class LegendChangeMarketTimes : LegendModifierPart
{
    [SerializeField] private float _SubTime;

    public override void EffectOnCharacter(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        GlobalDataContainer.It.marketController.TimeToReloadSpecialOffersSub = _SubTime;
    }

    public override void EffectOnRemoveFromCharacter(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        GlobalDataContainer.It.marketController.TimeToReloadSpecialOffersSub = 0;
    }
}
