/*
 * Base card panel, with a building role and a visual root that showPanel and hidePanel switch on
 * and off. The remaining virtual hooks are empty here for subclasses to fill.
 */
using UnityEngine;

public class BaseCardPanel : BaseComponentCacheBehaviour
{
    public BaseConstruction.BuildingRole role;

    public GameObject visual;
   
    
    public virtual void init()
    {
        
    }

    public virtual void showPanel()
	{
        visual.SetActive(true);
	}

    public virtual void hidePanel()
	{
        visual.SetActive(false);
    }

    public virtual void hideAllWithSelection()
    {
        // Ends whatever map action is current.
        GlobalDataContainer.It.MapInteractionController.currentMapAction.onActionEnd();
    }

    public virtual void SetParams(ConstructionObject construction)
    {
       
    }

    public virtual void SetParams(SpriteConstruction buildingData, ResourcesData resources, ConstructionObject obj = null)
    {
        
    }

    public virtual void onFixedUpdate()
    {
    }
}
