/*
 * Artifact effect that, on start, spawns a wrecking ball machine from the prefab and initializes
 * it with true. The instance is not kept here, so ending the effect only runs the base end.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Artifact/WreckingBall_ArtifactEffect")]
public class WreckingBall_ArtifactEffect : ArtifactEffect
{
    public WreckingBallMachine _wreckingBallPrefab;

    public override Type EffectType => Type.WreckingBall;

    public override void StartEffect(Artifact artifact)
    {
        base.StartEffect(artifact);
        Instantiate(_wreckingBallPrefab).Init(true);
    }

    public override void UpdateEffect(Artifact artifact, float dt)
    {
    }

    public override void EndEffect(Artifact artifact)
    {
        base.EndEffect(artifact);
    }
}
