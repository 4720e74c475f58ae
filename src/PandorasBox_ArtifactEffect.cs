/*
 * Artifact effect that sets the torture suffering and needs multipliers on the artifacts
 * controller from this asset's values while it is active. When it ends, both go back to 1.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Artifact/PandorasBox_ArtifactEffect")]
public class PandorasBox_ArtifactEffect : ArtifactEffect
{
    [SerializeField] private float sufferingFromTorturesMultiplier;
    [SerializeField] private float needsFromTorturesMultiplier;

    public override Type EffectType => Type.PandorasBox;

    public override void StartEffect(Artifact artifact)
    {
        base.StartEffect(artifact);
        GlobalDataContainer.It.ArtifactsController.SufferingFromTorturesMultiplier = sufferingFromTorturesMultiplier;
        GlobalDataContainer.It.ArtifactsController.NeedsFromTorturesMultiplier = needsFromTorturesMultiplier;
    }

    public override void UpdateEffect(Artifact artifact, float dt)
    {

    }

    public override void EndEffect(Artifact artifact)
    {
        base.EndEffect(artifact);
        // 1 is the neutral value, so no scaling remains after the effect ends; values that were
        // set before the start are not restored.
        GlobalDataContainer.It.ArtifactsController.SufferingFromTorturesMultiplier = 1f;
        GlobalDataContainer.It.ArtifactsController.NeedsFromTorturesMultiplier = 1f;
    }
}
