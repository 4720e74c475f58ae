using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;
using ZalvaTor.HellArchitect.ResearchModule;
using ZalvaTor.HellArchitect.Map.Actions;

/// <summary>
/// Main class to hold everything that belongs to really single construction in the UI.
/// </summary>
public class BuildingButton : MonoBehaviour
{
    public BuildingSlotSpecificManager SpecificManager;
    public BuildingChoiceUI choiceUI;

    // view
    [Header("View")]
    public Image slotDeactivatedOverlay; // Image that says, that this construction is not available to build
    public Sprite deactivatedSpriteView;
    public Sprite normalSpriteView;
    public Image viewImage;
    [SerializeField] public Sprite defaultActivatedSprite;


    // pages
    [Header("Pages")]
    public GameObject page1;
    public GameObject page2;

    // buttons
    [Header("Buttons")]
    public ButtonBuild buttonBuild;
    public ButtonBuild buttonResearch;
    public ButtonBuild buttonResearchLocked;

    [SerializeField] private Sprite blueResearchButton;
    private Sprite grayResearchButton;

    // other
    [Header("Whatever else")]
    public TextMeshProUGUI buildingName;
    public TextMeshProUGUI buildingDesc;
    public TextMeshProUGUI buildingTypeText;
    [Space()]
    public Image buildingTypeImage;
    public Image buildingImage;
    public Image scenarioLockedImage;
    public TextMeshProUGUI scenarioLockedReason;

    // construction
    [Space()]
    public ConstructionsHolder.ConstructionLevelGroup selectedConstruction; // Construction whose data we are trying to display
    public int currentLevel; // this is currently not in use
    public MapAction_Construct action; // this is used to set map mode to action = construct and pick the selectedConstruction

    [Header("Resources")]
    public TextMeshProUGUI[] values; // elements that hold numeric information about costs of the construction
    public Image[] images; // displays appropriate resources

    public Sprite[] resourcesSprites;

    private SpriteConstruction construct; // The construction. It holds the information about its name, costs, everything.
    [SerializeField] private GameObject researchAnimationParent;

    public SpriteConstruction Construct
    {
        get
        {
            return construct;
        }
    }
    [Header("Localization")]
    public ObjectLocalizedText nameText;
    public ObjectLocalizedText descriptionText;
    public ObjectLocalizedText typeText;
    public List<ObjectLocalizedText> localizationTexts;
    private bool localizationLoaded = false;

    #region ON HOVER
    public void onHoverStart()
    {
        // A construction locked by an inactive perk never flips to its second page on hover.
        if (Construct != null && Construct.desc.lockedByPerk != null)
        {
            HellProgressPerkName perkname = (HellProgressPerkName)Construct.desc.lockedByPerk.ID;
            if (!GlobalDataContainer.It.hellProgressController.IsPerkActive(perkname))
            {
                return;
            }
        }

        if (buildingImage.enabled)
        {
            // Scenario-locked slots keep their first page and lock overlay while hovered.
            if (scenarioLockedImage.gameObject.activeInHierarchy)
                return;

            page1.SetActive(false);
            page2.SetActive(true);
            SpecificManager.OnSecondPageActived();
        }

        researchAnimationParent?.gameObject.SetActive(false);
    }

    public OnHoverTipWindow tipWindow;
    public void onHoverOver()
    {
        if (buildingImage.enabled)
        {
            if (scenarioLockedImage.gameObject.activeInHierarchy)
                return;

            page1.SetActive(true);
            page2.SetActive(false);
            SpecificManager.OnSecondPageDeactivated();
        }
    }
    #endregion

    private void Awake()
    {
        SpecificManager = GetComponent<BuildingSlotSpecificManager>();
        scenarioLockedImage.gameObject.SetActive(false);
        buttonBuild.buttonBuild.onClick.AddListener(onClickBuild);
        setResearchButton();
        updateLocalizationText();
        setLocalizationUpdate();
    }

    private void setResearchButton()
    {
        ResearchTechController researchController = GlobalDataContainer.It.researchController;
        // Research listeners are only wired when the research system is available; otherwise the
        // research buttons stay inert.
        if (researchController.IsAvailable())
        {
            researchController.techUpdate += UpdateTech;
            if (buttonResearch)
                buttonResearch.buttonBuild.onClick.AddListener(onClickResearch);

            if (buttonResearchLocked)
                buttonResearchLocked.buttonBuild.onClick.AddListener(onClickResearchLocked);
        }
    }

    private void UpdateTech(ScriptableObject so)
    {
        // Only the first level of a group is checked, so research state always follows
        // constructions[0].
        if (selectedConstruction.constructions[0] == so)
        {
            if (GlobalDataContainer.It.researchController.IsTechDeveloped(so))
            {
                buttonResearchLocked?.hide();
                buttonResearch?.hide();
                return;
            }

            // Without any research on the map the research button is replaced by a locked,
            // deactivated one.
            if (!ResearchTechController.IsAnyResearchOnMap(choiceUI.constrsManager))
            {
                buttonResearch?.hide();
                buttonResearchLocked?.show();
                buttonResearchLocked?.setAsDeactivated();
                return;
            }
            else
            {
                buttonResearchLocked?.hide();
                buttonResearch?.show();
                buttonResearch?.setAsActive();
            }
        }
    }

    private void updateResearchButtonStatus()
    {
        foreach (var startNode in GlobalDataContainer.It.researchController.ResearchManager.NodeObjects)
        {
            if (startNode._nodeData.technologies.Count > 0)
            {
                var researchData = startNode._nodeData.technologies[0].Data as BaseConstruction;
                // Only the first technology of each node is compared to this construction.
                if (researchData != null && researchData == construct)
                {
                    var hasEnoughGreenCrystal = GlobalDataContainer.It.resourcesControl.resourceData.isAffordable(ResourceType.GREEN_CRYSTAL, startNode._nodeData.GetTotalUnlockCost());
                    var researchAvailable = startNode.CurrentState == ZalvaTor.HellArchitect.ResearchModule.State.RESERCHABLE;
                    if (hasEnoughGreenCrystal && researchAvailable)
                        buttonResearch.setAsActive();
                    else
                        buttonResearch.setAsDeactivated();
                    return;
                }
            }
        }
    }

    private void updateLocalizationText()
    {
        buildingName.text = "";
    }

    private void setLocalizationUpdate()
    {
        GlobalDataContainer.It.localizationHandler.languageChanged.languageChanged.AddListener(updateLocalizationText);
    }

    /// <summary>
    /// Determine what should happen, when user clicks the button to building that construction that this button holds
    /// </summary>
    public void onClickBuild()
    {
        // currentLevel is reset to 0 in set and nothing shown changes it, so the first level is
        // always the one placed.
        action.setCurrentConstruction(selectedConstruction.constructions[currentLevel]);
    }

    /// <summary>
    /// <para>Determine what should happen, when user clicks the button to research the construction that this button holds</para>
    /// <para>Show the ResearchTree panel</para>
    /// </summary>
    private void onClickResearch()
    {
        ResearchTechController researchController = GlobalDataContainer.It.researchController;
        if (researchController.IsAvailable()
            && ResearchTechController.IsAnyResearchOnMap(choiceUI.constrsManager))
        {
            choiceUI.hidePanel();
            choiceUI.hideConstructVisuals();
            researchController.ShowPanel(selectedConstruction.constructions[0]);
        }
    }

    private void onClickResearchLocked()
    {

    }

    /// <summary>
    /// Blanks out all fields, so the BuildingButton holds absolutely nothing.
    /// </summary>
    public void reset()
    {
        selectedConstruction = null;
        buildingName.text = "";

        page2.SetActive(false);
        page1.SetActive(false);
        buildingImage.enabled = false;
        buildingTypeImage.enabled = false;
        viewImage.sprite = deactivatedSpriteView;
        slotDeactivatedOverlay.gameObject.SetActive(true);
        scenarioLockedImage.gameObject.SetActive(false);
        scenarioLockedReason.gameObject.SetActive(false);
        researchAnimationParent?.gameObject.SetActive(false);
    }

    /// <summary>
    /// <para>Set all texts in the button to displayed text for construction.</para>
    /// </summary>
    private void updateTextsWithLocalization(SpriteConstruction c)
    {
        // Lets the texts be refreshed for a construction other than the current one, which
        // replaces it.
        if (construct != c)
        {
            construct = c;
        }

        ObjectLocalizedText name = construct.desc.buildingName;
        name.updateText();
        ObjectLocalizedText d = construct.desc.buildingDescriptionInBuildingPaneel;
        d.updateText();
        buildingName.text= name.getText();
        buildingDesc.text= d.getText();

        var type = construct.desc.constructionType;
        string buildingType = GlobalDataContainer.It.localizationHandler.getBuildingCategoryLocalizedFromString(type);
        buildingTypeText.text = buildingType;
    }

    internal void DisplayLockedLabel()
    {
        scenarioLockedReason.text = GlobalDataContainer.It.LockedBuildingsManager.GetLockReason();
        if (string.IsNullOrEmpty(scenarioLockedReason.text))
        {
            scenarioLockedReason.gameObject.SetActive(false);
        }
        else
        {
            scenarioLockedReason.gameObject.SetActive(true);
        }

        scenarioLockedImage.gameObject.SetActive(true);
    }

    private void setProductionType()
    {
        if (selectedConstruction.constructions[0] == null) return;
        buildingTypeText.text = selectedConstruction.constructions[currentLevel].desc.constructionTypeString;
    }

    /// <summary>
    /// <para>Whole data of the button are set here, so the needs of displayed construction are met.</para>
    /// <para>This method is called every time when the BuildingButton shows construction as alligable to build.</para>
    /// </summary>
    public void setBuilding(SpriteConstruction c)
    {
        if(c == null)
        {
            Debug.Log(c);
        }
        // A null construction is only logged; the next line then dereferences it.
        construct = c;
        buildingImage.sprite = c.desc.outlineBuildingsPanel;
        buildingImage.SetNativeSize();
        updateTextsWithLocalization(c);
        buildingTypeImage.sprite = c.desc.iconBuildingPanel_BuildingType;
        page1.SetActive(true);
        viewImage.sprite = normalSpriteView;
        slotDeactivatedOverlay.gameObject.SetActive(false);

        var costData = c.desc;
        var defaultColor = GlobalDataContainer.It.mainSettings.enoughResourceColorText;

        // Set default view
        for (int i = 0; i < images.Length; i++)
        {
            images[i].enabled = false;
            values[i].color = defaultColor;
            values[i].text = String.Empty;
        }
        var notEnoughResourceColor = GlobalDataContainer.It.mainSettings.notEnoughResourceColorText;
        var canBuild = true;

        ResourcesController resControl = GlobalDataContainer.It.resourcesControl;

        var suffering = costData.cost.GetResourceValue(ResourceType.SUFFERING);
        // Suffering gets its own affordability check with the perk-reduced cost.
        suffering = GetFinalCost(suffering);

        // for nice man
        if (c.constructionID == 105)
        {
            // Construction 105 cannot be built while any construction with ID 1105 exists.
            if(GlobalDataContainer.It.constrMgr.getConstructedCount(1105, false) > 0)
            {
                canBuild = false;
            }
        }
        // for lord of suffering
        if(c.maxCountOnMap > 0
            && GlobalDataContainer.It.constrMgr.getConstructedCount(c.constructionID, false) >= c.maxCountOnMap)
        {
            canBuild = false;
        }
        if (!resControl.resourceData.isAffordable(ResourceType.SUFFERING, suffering))
        {
            canBuild = false;
        }

        UpdateTech(c);
        if (!GlobalDataContainer.It.researchController.IsTechDeveloped(c))
        {
            canBuild = false;
        }

        int elementIndex = 0;
        foreach (ResourceValue value in costData.cost.resourceValues)
        {
            var newValue = new ResourceValue();
            newValue.type = value.type;
            newValue.value = GetFinalCost(value.value);
            // Once building is ruled out the affordability checks stop, but every cost is still
            // displayed.
            if (canBuild)
            {
                canBuild &= GlobalDataContainer.It.resourcesControl.resourceData.isAffordable(newValue);
            }
            ShowCurrency(elementIndex, newValue);
            elementIndex++;
        }

        var perk = c.desc.lockedByPerk;
        if (perk != null)
        {
            var perkController = GlobalDataContainer.It.hellProgressController;
            if (perkController.Config != null && !perkController.IsPerkActive((HellProgressPerkName)perk.ID))
            {
                scenarioLockedImage.gameObject.SetActive(true);
            }
        }

        // The ignoreCanBuild setting makes the build button ready even when building is blocked.
        if (!canBuild && !GlobalDataContainer.It.mainSettings.ignoreCanBuild)
        {
            buttonBuild.setAsDeactivated();
            buttonBuild.buttonBuild.interactable = false;
        }
        else
        {
            buttonBuild.setAsReady();
            buttonBuild.buttonBuild.interactable = true;
        }
    }

    /// <summary>
    /// <para>For constructions affected by the improved infrastructure perk, all costs are cut in half while the perk is active.</para>
    /// </summary>
    private int GetFinalCost(int baseValue)
    {
        // Integer truncation after halving: a cost of 7 becomes 3, a cost of 1 becomes 0 and is
        // then hidden by ShowCurrency.
        if (Construct.improvedInfrastructurePerk && GlobalDataContainer.It.hellProgressController.IsPerkActive(HellProgressPerkName.ImprovedInfrastructure))
        {
            return (int)((float)baseValue * 0.5f);
        }
        else
        {
            return baseValue;
        }
    }

    /// <summary>
    /// Show resource value in a single resource icon.
    /// </summary>
    /// <param name="elementIndex">index of the element that should reflect change</param>
    /// <param name="value">resource data to show</param>
    private void ShowCurrency(int elementIndex, ResourceValue value)
    {
        // Zero costs are skipped, but the caller still advances its index, which leaves gaps in
        // the cost slots.
        if (value.value != 0)
        {
            images[elementIndex].sprite = GetResourceSprite(value.type);
            values[elementIndex].text = value.value.ToString();
            if (!GlobalDataContainer.It.resourcesControl.resourceData.isAffordable(value))
            {
                values[elementIndex].color = GlobalDataContainer.It.mainSettings.notEnoughResourceColorText;
            }
            images[elementIndex].enabled = true;
            elementIndex++;
        }
    }

    private Sprite GetResourceSprite(ResourceType type)
    {
        // The order of resourcesSprites must match these cases; an unknown type yields no sprite.
        switch (type)
        {
            case ResourceType.DIRT:
                return resourcesSprites[0];
            case ResourceType.METAL:
                return resourcesSprites[1];
            case ResourceType.COAL:
                return resourcesSprites[2];
            case ResourceType.STEEL:
                return resourcesSprites[3];
            case ResourceType.GREEN_CRYSTAL:
                return resourcesSprites[4];
            case ResourceType.BLUE_CRYSTALS:
                return resourcesSprites[5];
            case ResourceType.ESSENCE:
                return resourcesSprites[6];
            case ResourceType.SUFFERING:
                return resourcesSprites[7];
            case ResourceType.WHEAT:
                return resourcesSprites[8];
            default:
                return null;
        }
    }

    private void FixedUpdate()
    {
        // if this button is holds construction, keep setting view for this construction every frame
        if(selectedConstruction != null)
        {
            setDataForLevel(false);
        }
    }
    /// <summary>
    /// <para>Sets the actually shown data for __a LEVEL-LESS__ SpriteConstruction</para>
    /// </summary>
    public void set(SpriteConstruction c)
    {
        ConstructionsHolder.ConstructionLevelGroup group = new ConstructionsHolder.ConstructionLevelGroup();
        group.constructions = new SpriteConstruction[1] { c };
        set(group);
    }
    /// <summary>
    /// <para>Sets the actually shown data for __a LEVELED__ SpriteConstruction</para>
    /// <para>__a Level group COULD hold only one construction, too.__</para>
    /// </summary>
    public void set(ConstructionsHolder.ConstructionLevelGroup c)
    {
        normalSpriteView = defaultActivatedSprite;
        currentLevel = 0;
        selectedConstruction = c;

        buildingImage.enabled = true;
        buildingTypeImage.enabled = true;

        setProductionType();
        setDataForLevel(true);


    }
    /// <summary>
    /// Called from Monobehaviour.FixedUpdate(), checks whether the construction can be build currently, and updates all the information
    /// </summary>
    /// <param name="first"></param>
    private void setDataForLevel(bool first = false)
    {
        if (selectedConstruction == null || selectedConstruction.constructions == null)
            return;
        if (selectedConstruction.constructions.Length == 0) return;
        SpriteConstruction c = selectedConstruction.constructions[0];
        if (c == null) { return; }

        if (first)
        {
            // The preset is applied only when a construction is first assigned, not on the
            // per-step refresh.
            SpecificManager.setPresetForConstr(c);
        }
        setBuilding(c);
    }

    internal void setNameBackground(Sprite s)
    {
        normalSpriteView = s;
    }

    #region ON HOVER
    /// <summary>
    /// Show popup when hovering over cost icon
    /// </summary>
    /// <param name="position">position on screen of the mouse</param>
    /// <param name="index">index for the costs list</param>
    public void onCostHover(Vector2 position, int index)
    {
        // Icons past the construction's cost list show no tip.
        if (index >= construct.desc.cost.resourceValues.Count)
            return;
        Resource resource = GlobalDataContainer.It.resourcesControl.resourceData.findResource(construct.desc.cost.resourceValues[index].type);
        string text = resource.GetResourceName();
        string description = resource.GetDescription();

        // A resource without localized description text shows an empty description.
        if (resource.DescriptionText.textLocalized == null)
        {
            description = "";
        }

        tipWindow.showStandardTipWindow(position, text, description);
    }

    /// <summary>
    /// Hide popup, that was triggerd in 'onCostHover'
    /// </summary>
    public void onEndCostHover()
    {
        tipWindow.gameObject.SetActive(false);
    }
    #endregion

    public void TurnOnRecentlyResearchedPanel()
    {
        researchAnimationParent?.gameObject.SetActive(true);
    }
}
