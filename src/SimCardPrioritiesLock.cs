/*
 * Shows the priorities-toggle object while no SKILLS building exists and hides it once one has
 * been built. On enable it checks for an existing building, then listens to the construction
 * manager's blueprint and deconstruction events. It unsubscribes on disable while the container
 * still exists.
 */
using System;
using UnityEngine;

public class SimCardPrioritiesLock : MonoBehaviour
{
    [SerializeField] private GameObject prioritiesToggle;
    
    private void OnEnable()
    {
        if (!GlobalDataContainer.It.constrMgr.CheckIfBuildingOfGivenTypeExists(BuildingType.Type.SKILLS))
        {
            prioritiesToggle.SetActive(true);
        }
        else
        {
            prioritiesToggle.SetActive(false);
        }
        
        GlobalDataContainer.It.constrMgr.OnAddConstructionBlueprint += ShowPrioritesVisuals;
        GlobalDataContainer.It.constrMgr.OnConstructionDeconstructed += HidePrioritesVisuals;
    }
    
    public void OnDisable()
    {
        if (GlobalDataContainer.It != null)
        {
            GlobalDataContainer.It.constrMgr.OnAddConstructionBlueprint-= ShowPrioritesVisuals;
            GlobalDataContainer.It.constrMgr.OnConstructionDeconstructed-= HidePrioritesVisuals;
        }
    }

    private void HidePrioritesVisuals(ConstructionObject obj)
    {
        // Reacts only to SKILLS constructions. Other building types leave the object unchanged.
        if (obj.construct.desc.constructionType == BuildingType.Type.SKILLS)
        {
            // The toggle reappears as soon as deconstruction is reported.
            prioritiesToggle.SetActive(true);
        }
    }

    /// <summary>
    /// For a SKILLS blueprint, hooks that object's own events. The object hides when construction
    /// ends and reappears when deconstruction starts.
    /// </summary>
    public void ShowPrioritesVisuals(ConstructionObject obj)
    {
        if (obj.construct.desc.constructionType == BuildingType.Type.SKILLS)
        {
            obj.OnConstructionEnded += constr =>
            {
                prioritiesToggle.SetActive(false);
            };
            obj.OnDeconstructionStarted += constr =>
            {
                prioritiesToggle.SetActive(true);
            };
        }
    }
}
