/*
 * Sin asset that, on start, sets the character's digging multiplier from this sin to
 * diggingMultiplier, halved when the Meditation perk is active.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Sins/PrideSin")]
public class PrideSin : Sin
{
    public float diggingMultiplier = 1f;

    public override void effectOnStart(Character c)
    {
        var prideSinDigWithMeditationPerk = diggingMultiplier * (GlobalDataContainer.It.hellProgressController.IsPerkActive(HellProgressPerkName.Meditation) ? 0.5f : 1f);
        c.characterValuesSpeed.setDiggingMultiplierFromSin(prideSinDigWithMeditationPerk);
    }
}
