/*
 * Devil effect asset that adds nothing to the base class's defaults.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Devils/DevilsEffects/ArtifactDevilEffect")]
public class ArtifactDevilEffect : DevilEffect
{
    public ArtifactDevilEffect()
    {
    }
}
