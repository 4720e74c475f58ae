/*
 * Figurine effect: after the base tint and trait handling, it sets the controller's
 * DagonAllModifiersDropSpeedMul to the configured value (0.9 by default) and resets it to 1 on
 * end.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Artifact/DagonFigurine_ArtifactEffect")]
public class DagonFigurine_ArtifactEffect : ArtifactEffect
{
    [SerializeField] float allDropsMultiplier = 0.9f;
    public override Type EffectType => Type.DagonFigurine;

    public override void StartEffect(Artifact artifact)
    {
        base.StartEffect(artifact);
        artifactsController.DagonAllModifiersDropSpeedMul = allDropsMultiplier;
    }

    public override void UpdateEffect(Artifact artifact, float dt)
    {
        
    }

    public override void EndEffect(Artifact artifact)
    {
        base.EndEffect(artifact);
        artifactsController.DagonAllModifiersDropSpeedMul = 1f;
    }
}
