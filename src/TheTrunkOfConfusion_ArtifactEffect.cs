/*
 * Artifact effect that picks one of its possible effects at random on start and forwards update
 * and end to that pick.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Artifact/TheTrunkOfConfusion_ArtifactEffect")]
public class TheTrunkOfConfusion_ArtifactEffect : ArtifactEffect
{
    [SerializeField] ArtifactEffect[] _PossibleEffects;
    ArtifactEffect _Effect;

    public override Type EffectType => Type.TheTrunkOfConfusion;

    public override void StartEffect(Artifact artifact)
    {
        base.StartEffect(artifact);
        // Random.Range with ints excludes the upper bound, so every index can be chosen. A null
        // entry leaves the effect doing nothing beyond the base calls.
        _Effect = _PossibleEffects[UnityEngine.Random.Range(0, _PossibleEffects.Length)];
        _Effect?.StartEffect(artifact);
    }

    public override void UpdateEffect(Artifact artifact, float dt)
    {
        _Effect?.UpdateEffect(artifact, dt);
    }

    public override void EndEffect(Artifact artifact)
    {
        base.EndEffect(artifact);
        _Effect?.EndEffect(artifact);
    }
}
