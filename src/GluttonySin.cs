/*
 * Sin asset that, on start, sets the hunger need's sin multiplier to hungerMultiplier. The value
 * is halved when the Meditation perk is active, so the default 2 becomes 1.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "HellAssets/Data/Characters/Sins/GluttonySin")]
public class GluttonySin : Sin
{
    [Header("Gluttony multiplier")]
    public float hungerMultiplier = 2f;

    public override void effectOnStart(Character c)
    {
        var gluttonySinMultiplyWithMeditationPerk = hungerMultiplier * (GlobalDataContainer.It.hellProgressController.IsPerkActive(HellProgressPerkName.Meditation) ? 0.5f : 1f);
        c.needsControl.getNeed(CharacterNeedType.HUNGER).NeedMultiplierSin = gluttonySinMultiplyWithMeditationPerk;
    }
}
