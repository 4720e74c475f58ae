/*
 * Opens the build panel on the category and page that hold a given construction, and can also play
 * an animation on it. The construction's BuildingPageInfo comes from the current scenario's
 * available buildings, and the key binding controller switches to its category. In cycle-panel
 * mode the visible cycle buttons are searched for the cycle that contains the construction.
 * Otherwise the panel is scrolled one page at a time until scrollIndex reaches index /
 * ItemsPerPage. Awake and init both fill empty references by searching the scene; init also loads
 * the building list once and builds its page info.
 */
using UnityEngine;

[RequireComponent(typeof(UIAnimationPlayer))]
public class BuldingsPanelOpenerController : BaseObject
{
    /// <summary>
    /// Filled only once, in init, from the main settings; its page info is built at that moment.
    /// </summary>
    private ConstructionsHolder constructions;

    public KeyBindingController _keyBindingController;
    public BuildingChoiceUI buildingChoiceUI;
    public ConstructionsController constructionsController;
    public UIAnimationPlayer uIAnimationPlayer;
    /// <summary>
    /// Fills references left empty in the inspector with the first matching object found in the
    /// scene.
    /// </summary>
    void Awake()
    {
        base.Awake();

        if (_keyBindingController == null)
        {
            _keyBindingController = FindObjectOfType<KeyBindingController>();
        }

        if (constructionsController == null)
        {
            constructionsController = FindObjectOfType<ConstructionsController>();
        }
    }

    /// <summary>
    /// Repeats the lookups from Awake, then loads the building list and builds its page info; later
    /// calls skip that part because constructions is already set.
    /// </summary>
    public override void init()
    {
        base.init();

        if (_keyBindingController == null)
        {
            _keyBindingController = FindObjectOfType<KeyBindingController>();
        }

        if (constructionsController == null)
        {
            constructionsController = FindObjectOfType<ConstructionsController>();
        }
        if (constructions == null)
        {
            constructions = GlobalDataContainer.It.mainSettings.AllBuildings;
            constructions.initBuildingsPageInfo();
        }
    }

    public void OpenBuildingPanelforConstruction(BaseConstruction construction, bool playAnimation)
    {
        // A null result means the construction is not available in the current scenario, and the
        // method then does nothing.
        BuildingPageInfo buildingPageInfo = GlobalDataContainer.It.scenarioController.currentScenario.availableBuildings.getConstructionInfo(construction);

        if(buildingPageInfo == null)
        {
            return;
        }

        // Switches to the construction's category before any of the scrolling below.
        _keyBindingController.handleBuildCategoryKeyBind((int)buildingPageInfo.category);        
        int pageIndex = 0;

        // Do pages scroll
        if (buildingChoiceUI.CyclePanelOn)
        {
            bool finished = false;
            // Each visible cycle button is selected in turn, and its cycles are loaded through
            // SetCyclesBuilding. The search stops at the first button whose cycles contain the
            // construction.
            for (int i = 0; i < buildingChoiceUI.ExtendedOverlay.CycleButtons.Count; ++i)
            {
                if (buildingChoiceUI.ExtendedOverlay.CycleButtons[i].gameObject.activeSelf)
                {
                    buildingChoiceUI.SetCyclesBuilding(i);

                    for (int j = 0; j < buildingChoiceUI.CurrentCycles.Count; ++j)
                    {
                        // When the construction is in the first cycle, nothing is scrolled. When
                        // it is in any later cycle, onScrollUp is called exactly once, however far
                        // down that cycle is.
                        if (j == 0)
                        {
                            if (buildingChoiceUI.CurrentCycles[j].cycleBuildings.Find(b => b == construction))
                            {
                                finished = true;
                                break;
                            }
                        }
                        if (j > 0)
                        { 
                            if (buildingChoiceUI.CurrentCycles[j].cycleBuildings.Find(b => b == construction))
                            {
                                buildingChoiceUI.onScrollUp();

                                finished = true;
                                break;
                            }     
                        }
                    }
                }

                if (finished)
                {
                    break;
                }
            }
        }
        else
        {
            // Integer division gives the page; for example, index 13 with 6 items per page gives
            // page 2.
            pageIndex = buildingPageInfo.index / buildingChoiceUI.ItemsPerPage;
            
            // Scrolls one step per pass, up while the target page is above scrollIndex and down
            // while it is below, until the two match.
            while (pageIndex != buildingChoiceUI.scrollIndex)
            {
                if (pageIndex > buildingChoiceUI.scrollIndex)
                {
                    buildingChoiceUI.onScrollUp();
                }
                else
                {
                    buildingChoiceUI.onScrollDown();
                }
                
                if (pageIndex < 0 && pageIndex >= buildingChoiceUI.buildingsVisual.Length)
                {
                    break;
                }
            }
        }
        
        // The animation runs through this object's required UIAnimationPlayer, after any
        // scrolling.
        if (playAnimation)
        {
            buildingChoiceUI.PlayAnimationForChosenBuilding(construction, uIAnimationPlayer);
            Debug.Log("sar");
        }
    
    }

    /// <summary>
    /// Returns whatever the key binding controller reports for the category switch.
    /// </summary>
    public bool OpenChosenBuildingsCategoryPanel(ConstructionsManager.ConstructionCategory category)
    {
       return _keyBindingController.handleBuildCategoryKeyBindWithBool((int)category); 
    }

    /// <summary>
    /// Compares against the category that the constructions controller reports as current.
    /// </summary>
    public bool IsGivenBuildingsCategoryPanelOpened(ConstructionsManager.ConstructionCategory category)
    {
        return constructionsController.CurrentCategory == category;
    }
}
