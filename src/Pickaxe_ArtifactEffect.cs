/*
 * Artifact effect that lets the evil plant be dug: StartEffect sets CanDigPlant on the evil plant
 * controller, EndEffect clears it, and nothing is done per frame.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Artifact/Pickaxe_ArtifactEffect")]
public class Pickaxe_ArtifactEffect : ArtifactEffect
{
    public override Type EffectType => Type.Pickaxe;

    public override void StartEffect(Artifact artifact)
    {
        base.StartEffect(artifact);
        Debug.Log("PICKAXE START");
        GlobalDataContainer.It.EvilPlantController.CanDigPlant = true;
    }
    public override void UpdateEffect(Artifact artifact, float dt)
    {

    }
    public override void EndEffect(Artifact artifact)
    {
        Debug.Log("PICKAXE END");
        base.EndEffect(artifact);
        GlobalDataContainer.It.EvilPlantController.CanDigPlant = false;
    }
}
