/*
 * Artifact effect that flags the Siberian ushanka as active on the artifacts controller and sets
 * its limbo buy cost multiplier from this asset. Ending it clears the flag and returns the
 * multiplier to the neutral 1.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Artifact/SiberianUshanka_ArtifactEffect")]
public class SiberianUshanka_ArtifactEffect : ArtifactEffect
{
    [SerializeField] private float _LimboBuyCostMultiplier;

    public override Type EffectType => Type.SiberianUshanka;

    public override void StartEffect(Artifact artifact)
    {
        base.StartEffect(artifact);

        artifactsController.SiberianUshankaActive = true;

        artifactsController.LimboBuyCostMultiplier = _LimboBuyCostMultiplier;
    }

    public override void UpdateEffect(Artifact artifact, float dt)
    {

    }

    public override void EndEffect(Artifact artifact)
    {
        base.EndEffect(artifact);
       
        artifactsController.SiberianUshankaActive = false;

        artifactsController.LimboBuyCostMultiplier = 1f;
    }
}
