/*
 * Sin asset that, on start, sets the character's constructing multiplier from this sin. The
 * Meditation perk halves it, so a value of 1.5 becomes 0.75.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Sins/AngerSin")]
public class AngerSin : Sin
{
    public float deconstructionMultiplier = 1f;
    public float constructionMultiplier = 1f;

    public override void effectOnStart(Character c)
    {
        var angerSinMultiplierWithMeditationPerk = constructionMultiplier * (GlobalDataContainer.It.hellProgressController.IsPerkActive(HellProgressPerkName.Meditation) ? 0.5f : 1f);
        c.characterValuesSpeed.setConstructingMultiplierFromSin(angerSinMultiplierWithMeditationPerk);
    }
}
