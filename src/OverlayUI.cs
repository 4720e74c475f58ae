/*
 * Keeps the overlay toggles in step with overlay state and decides whether the research toggle is
 * visible. On enable, the research button is shown only if the research controller reports it
 * available and a research building already exists. The component then listens to the construction
 * manager: research blueprints reveal the button once their construction ends, and deconstruction
 * hides it. SetButton and SwitchButton look up the toggle for an overlay type through getButton
 * and set its isOn, logging and doing nothing when no toggle comes back.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ZalvaTor.HellArchitect.Map.Overlays;

public class OverlayUI : MonoBehaviour
{
    public Toggle lightButton;
    public Toggle decorationButton;
    public Toggle prioritiesButton;
    public Toggle legendsOverlayButton;
    public Toggle simListButton;
    public Toggle researchButton;
    public Toggle devilsButton;
    
    
    //whether we can see the research overlay button
    private bool showResearch = false;
    
    private void OnEnable()
    {
        //check whether we can show it
        showResearch = GlobalDataContainer.It.researchController.IsAvailable();
        // Availability alone is not enough: without an existing research building the button stays
        // hidden.
        if (!GlobalDataContainer.It.constrMgr.CheckIfBuildingOfGivenTypeExists(BuildingType.Type.RESEARCH))
        {
            showResearch = false;
        }

        researchButton.gameObject.SetActive(showResearch);
        // These subscriptions are made on every enable and removed in OnDisable, so repeated
        // enable and disable cycles do not stack handlers.
        GlobalDataContainer.It.constrMgr.OnAddConstructionBlueprint += ShowResearchButton;
        GlobalDataContainer.It.constrMgr.OnConstructionDeconstructed += HideResearchButton;
    }
    
    public void OnDisable()
    {
        // The handlers are only removed while the global container still exists.
        if (GlobalDataContainer.It != null)
        {
            GlobalDataContainer.It.constrMgr.OnAddConstructionBlueprint -= ShowResearchButton;
            GlobalDataContainer.It.constrMgr.OnConstructionDeconstructed -= HideResearchButton;
        }
    }

    private void HideResearchButton(ConstructionObject obj)
    {
        if (obj.construct.desc.constructionType == BuildingType.Type.RESEARCH)
        {
            // The button hides as soon as deconstruction is reported.
            researchButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only a research blueprint's own events are hooked here. The button appears when its
    /// construction finishes and disappears as soon as deconstruction starts, earlier than
    /// HideResearchButton would fire.
    /// </summary>
    public void ShowResearchButton(ConstructionObject obj)
    {
        if (obj.construct.desc.constructionType == BuildingType.Type.RESEARCH)
        {
            obj.OnConstructionEnded += constr =>
            {
                researchButton.gameObject.SetActive(true);
            };
            obj.OnDeconstructionStarted += constr =>
            {
                researchButton.gameObject.SetActive(false);
            };
        }
    }

    
    // Public methods to set state from outside
    public void SetResearchButtonOn()
    {
        researchButton.isOn = true;
    }
    
    public void SetResearchButtonOff()
    {
        researchButton.isOn = false;
    }
    
    
    /// <summary>
    /// Sets the state of the overlay button of the given type
    /// </summary>
    /// <param name="type"></param>
    /// <param name="visible"></param>
    public void SetButton(Overlay.MapType type, bool visible)
    {
        Toggle toggle = getButton(type);
        if (!toggle)
        {
            Debug.Log($"button of type {type} not found");
            return;
        }
        setButtonState(visible, toggle);
    }

    /// <summary>
    /// Unity's Toggle invokes onValueChanged when isOn actually changes, so listeners react as they
    /// would to a click. Setting the same value again raises nothing.
    /// </summary>
    private static void setButtonState(bool visible, Toggle toggle)
    {
        if (visible)
        {
            toggle.isOn = true;
        }
        else
        {
            toggle.isOn = false;
        }
    }

    /// <summary>
    /// Inverts the current state, for example a toggle that is on is switched off and notifies its
    /// listeners.
    /// </summary>
    public void SwitchButton(Overlay.MapType type)
    {
        Toggle button = getButton(type);
        if (!button)
        {
            Debug.Log($"button of type {type} not found");
            return;
        }
        setButtonState(!button.isOn, button);
    }

    /// <summary>
    /// Maps each overlay type to its serialized toggle. Unknown types are logged and return null,
    /// which callers treat as "not found".
    /// </summary>
    public Toggle getButton(Overlay.MapType type)
    {
        switch (type)
        {
            case Overlay.MapType.Decoration:
                return decorationButton;
            case Overlay.MapType.Light:
                return lightButton;
            case Overlay.MapType.Priority:
                return prioritiesButton;
            case Overlay.MapType.Legends:
                return legendsOverlayButton;
            case Overlay.MapType.SimList:
                return simListButton;
            case Overlay.MapType.Research:
                // Returns null while the research button is hidden, so SetButton and SwitchButton
                // log and do nothing for Research in that state.
                return researchButton.gameObject.activeSelf ? researchButton : null;
            case Overlay.MapType.Devils:
                return devilsButton;
            default:
                Debug.Log($"getButton type not found: {type}");
                return null;
        }
    }

}
