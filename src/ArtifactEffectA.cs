/*
 * Test effect that only logs its start, update and end calls with the artifact ID and the _Test
 * text. It never calls base, so no screen tint or trait change happens.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Artifact/ArtifactEffectA")]
public class ArtifactEffectA : ArtifactEffect
{
    [SerializeField] string _Test;

    public override Type EffectType => Type.FatMan;

    public override void StartEffect(Artifact artifact)
    {
        Debug.Log("START EFFECT_A " + artifact.Data.ID + " = " + _Test);
    }

    public override void UpdateEffect(Artifact artifact, float dt)
    {
        Debug.Log("UPDATE EFFECT_A " + artifact.Data.ID + " = " + _Test);
    }

    public override void EndEffect(Artifact artifact)
    {
        Debug.Log("END EFFECT_A " + artifact.Data.ID + " = " + _Test);
    }
}
