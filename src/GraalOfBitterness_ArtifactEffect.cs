/*
 * Grail effect: sets ProductionsBuildingsMultiplier to the configured value on start and back to 1
 * on end. This multiplier is not saved, and init resets it to 1.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "HellAssets/Data/Artifact/GraalOfBitterness_ArtifactEffect")]
public class GraalOfBitterness_ArtifactEffect : ArtifactEffect
{
    [SerializeField] float _ProductionsBuildingsMultiplier;

    public override Type EffectType => Type.GraalOfBitterness;

    public override void StartEffect(Artifact artifact)
    {   
        base.StartEffect(artifact);
        artifactsController.ProductionsBuildingsMultiplier = _ProductionsBuildingsMultiplier;
    }

    public override void UpdateEffect(Artifact artifact, float dt)
    {
        
    }

    public override void EndEffect(Artifact artifact)
    {
        base.EndEffect(artifact);
        artifactsController.ProductionsBuildingsMultiplier = 1;
    }
}
