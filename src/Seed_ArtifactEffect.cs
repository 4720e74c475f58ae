/*
 * Artifact effect that acts only when the artifact is taken, making the evil plant wilt. Start,
 * update and end do nothing and skip the base calls.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Artifact/Seed_ArtifactEffect")]
public class Seed_ArtifactEffect : ArtifactEffect
{
    public override Type EffectType => Type.Seed;

    public override void TakeArtifactEffect(Artifact artifact)
    {
        GlobalDataContainer.It.EvilPlantController.EvilPlantWilt();
    }

    public override void StartEffect(Artifact artifact) { }
    public override void UpdateEffect(Artifact artifact, float dt) { }
    public override void EndEffect(Artifact artifact) { }
}
