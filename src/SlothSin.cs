/*
 * Sin asset that, on start, sets the tiredness need's sin multiplier to tirednessMultiplier. The
 * value is halved under the Meditation perk, so the default 2 becomes 1.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "HellAssets/Data/Characters/Sins/SlothSin")]
public class SlothSin : Sin
{
    [Header("Mnoznik predkosci męczenia się sima 2 -> męczy się x2 szybciej")]
    public float tirednessMultiplier = 2f;

    public override void effectOnStart(Character c)
    {
        var slothSinMultiplierWithMeditationPerk = tirednessMultiplier * (GlobalDataContainer.It.hellProgressController.IsPerkActive(HellProgressPerkName.Meditation) ? 0.5f : 1f);
        c.needsControl.getNeed(CharacterNeedType.TIREDNESS).NeedMultiplierSin = slothSinMultiplierWithMeditationPerk;
    }
}
