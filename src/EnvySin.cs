/*
 * Sin asset that raises sanity loss while the character has company, checked on every update call.
 * When the character manager reports the character as not alone within distanceAlone, the sanity
 * decreasing multiplier becomes notAloneDecreaseMultiplier, halved under the Meditation perk.
 * Otherwise it is set back to 1.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "HellAssets/Data/Characters/Sins/EnvySin")]
public class EnvySin : Sin
{
    [Header("Dystans przy jakims sin jest uznawany za samego")]
    public float distanceAlone = 3;

    public float notAloneDecreaseMultiplier = 1.5f;

    public override void effectOnStart(Character c)
    {
        base.effectOnStart(c);
    }

    public override void effectOnUpdate(Character c)
    {
        if (!isAlone(c))
        {
            var notAloneDecreaseMultiplyWithMeditationPerk = notAloneDecreaseMultiplier * (GlobalDataContainer.It.hellProgressController.IsPerkActive(HellProgressPerkName.Meditation) ? 0.5f : 1f);
            c.needsControl.sanityController.DecreasingMultiplier = notAloneDecreaseMultiplyWithMeditationPerk;
            return;
        }
        
        // Reached only when alone, so this undoes any raised rate set on an earlier update.
        c.needsControl.sanityController.DecreasingMultiplier = 1f;
    }

    public bool isAlone(Character c)
    {
        if (GlobalDataContainer.It.charsMgr.isAlone(c.stateController,distanceAlone))
        {
            return true;
        }
        return false;
    }
}
