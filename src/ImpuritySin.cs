/*
 * Sin asset that, on start, sets the evacuation need's sin multiplier to evacuationMultiplier,
 * halved when the Meditation perk is active.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "HellAssets/Data/Characters/Sins/ImpuritySin")]
public class ImpuritySin : Sin
{
    [Header("Ile procent bazowej wartosci ma zostać 0.9 -> 90% wartosci poprawy stanu jest dodawane co cykl")]
    public float stayPerc = 0.9f;

    [Header("new")]
    public float evacuationMultiplier = 1f;

    public override void effectOnStart(Character c)
    {
        // The perk is checked only when this start hook runs, so a value of 1 becomes 0.5 if
        // Meditation is active at that moment.
        var impuritySinMultiplierWithMeditationPerk = evacuationMultiplier * (GlobalDataContainer.It.hellProgressController.IsPerkActive(HellProgressPerkName.Meditation) ? 0.5f : 1f);
        c.needsControl.getNeed(CharacterNeedType.EVACUATION).NeedMultiplierSin = impuritySinMultiplierWithMeditationPerk;
    }
}
