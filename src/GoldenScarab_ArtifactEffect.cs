/*
 * Golden scarab effect: while it is active, the controller's dig resources and dig speed
 * multipliers take the two configured values, and EndEffect puts both back to 1. Both multipliers
 * are saved, so they carry across a reload during use.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "HellAssets/Data/Artifact/GoldenScarab_ArtifactEffect")]
public class GoldenScarab_ArtifactEffect : ArtifactEffect
{
    [SerializeField] float digResourcesMultiplier;
    [SerializeField] float digSpeedMultiplier;

    public override Type EffectType => Type.GoldenScarab;

    public override void StartEffect(Artifact artifact)
    {   
        base.StartEffect(artifact);
        artifactsController.DigResourcesMultiplier = digResourcesMultiplier;
        artifactsController.DigSpeedMultiplier = digSpeedMultiplier;
    }

    public override void UpdateEffect(Artifact artifact, float dt)
    {
        
    }

    public override void EndEffect(Artifact artifact)
    {
        base.EndEffect(artifact);
        artifactsController.DigResourcesMultiplier = 1;
        artifactsController.DigSpeedMultiplier = 1;
    }
}
