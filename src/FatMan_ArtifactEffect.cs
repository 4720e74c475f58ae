/*
 * Fat man effect: on start, after the base tint and trait handling, it sets every Drink and Food
 * resource to 0 and raises FatManActive, which EndEffect clears again. The zeroed resources are
 * not restored on end.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "HellAssets/Data/Artifact/FatMan_ArtifactEffect")]
public class FatMan_ArtifactEffect : ArtifactEffect
{
    [SerializeField] string _Test;

    public override Type EffectType => Type.FatMan;

    public override void StartEffect(Artifact artifact)
    {   
        base.StartEffect(artifact);
        ResourcesController rC = GlobalDataContainer.It.resourcesControl;
        foreach (Resource resource in rC.resourceData.getResourcesByCategory(Resource.ResourceCategory.Drink))
        {
            resource.SetResourcce(0);
        }
        foreach (Resource resource in rC.resourceData.getResourcesByCategory(Resource.ResourceCategory.Food))
        {
            resource.SetResourcce(0);
        }
        artifactsController.FatManActive = true;
    }

    public override void UpdateEffect(Artifact artifact, float dt)
    {
        
    }

    public override void EndEffect(Artifact artifact)
    {
        base.EndEffect(artifact);
        artifactsController.FatManActive = false;
    }
}
