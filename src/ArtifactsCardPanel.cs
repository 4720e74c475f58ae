/*
 * Pages the artifact list across the ArtifactsCardSlot children, and runs a separate use view
 * whose slider picks a number of seconds paid for in blue crystals. The page size is the number of
 * slots found in Awake. SetParams resets the panel to the first page, changePageBy moves relative
 * to the current page, and DisplayPageWithArtifact jumps to the page holding a given artifact.
 * Each of these re-applies the slots and then sets the page label and the arrow buttons. Enabling
 * the panel clears the ARTIFACT_ADDED notifications. Disabling it marks all artifacts as old.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ArtifactsCardPanel : BaseConstructionPanel
{
    [SerializeField] private GameObject _UseView = null;
    [SerializeField] private TextMeshProUGUI TimeMinLabel;
    [SerializeField] private TextMeshProUGUI TimeMaxLabel;
    [SerializeField] private TextMeshProUGUI TimeLabel;
    [SerializeField] private TextMeshProUGUI CostLabel;
    [SerializeField] private Slider UseSlider;
    [SerializeField] private Button UseAcceptButton;
    private Artifact _ArtifactToUse;
    /// <summary>
    /// Replaced in Awake by the slots found among the children. GetComponentsInChildren skips
    /// inactive objects by default, so the page size equals the number of active slots at that
    /// point.
    /// </summary>
    private ArtifactsCardSlot[] CardSlots = new ArtifactsCardSlot[3];
    /// <summary>
    /// Zero-based page index. changePageBy does no clamping, so the bounds come only from
    /// controlChangePageButtons disabling the arrows.
    /// </summary>
    private int currentPage;
    [SerializeField] private Button previousPageButton;
    [SerializeField] private Button nextPageButton;
    [SerializeField] private Image previousPageButtonImage;
    [SerializeField] private Image nextPageButtonImage;
    [SerializeField] private Sprite previousPageOn;
    [SerializeField] private Sprite previousPageOff;
    [SerializeField] private Sprite nextPageOff;
    [SerializeField] private Sprite nextPageOn;
    [SerializeField] private TextMeshProUGUI pageNumber;

    /// <summary>
    /// Sets the slider range to 1 through the whole seconds of RemainingTime and starts the slider
    /// at the top. For example, a RemainingTime of 42.7 gives a max label of "42 s." and a slider
    /// maximum of 42.
    /// </summary>
    public void DisplayUseView(Artifact artifact)
    {
        Debug.Log("DisplayUseView "+artifact.Data.ID+" "+artifact.DataID);
        _ArtifactToUse = artifact;
        TimeMinLabel.text = "1 s.";
        TimeMaxLabel.text = ((int)_ArtifactToUse.RemainingTime).ToString() +" s.";
        UseSlider.minValue = 1;
        UseSlider.maxValue = (int)_ArtifactToUse.RemainingTime;
        _UseView.SetActive(true);
        UseSlider.value = (int)_ArtifactToUse.RemainingTime;
    }
    private float _UseValue = 0.0f;
    public float UseValue
    {
        get { return _UseValue; }
        set
        {
            // Clamps to between 1 and RemainingTime, so 0 becomes 1. The cost uses the truncated
            // seconds: at 5 per second, a value of 12.8 costs 5 × 12 = 60. The accept button is
            // enabled only if the blue crystals cover that cost.
            value =  Mathf.Clamp(value, 1, _ArtifactToUse.RemainingTime);
            _UseValue = value;
            TimeLabel.text =  ((int)value).ToString() + " s.";
            int  currentCost = _ArtifactToUse.Data.CostPerSecond * (int)value;
            CostLabel.text = currentCost.ToString();
            var res = GlobalDataContainer.It.resourcesControl.resourceData.findResource(ResourceType.BLUE_CRYSTALS);
            UseAcceptButton.interactable = res.Value >= currentCost; 
        }
    }

    public void AcceptUseArtifact()
    {
        // The cost is recomputed from the slider's current value. If the crystals fall short,
        // nothing is charged and the view stays open.
        int currentCost = _ArtifactToUse.Data.CostPerSecond * (int)UseSlider.value;
        var resourceController = GlobalDataContainer.It.resourcesControl;
        var res = resourceController.resourceData.findResource(ResourceType.BLUE_CRYSTALS);
        if (res.Value >= currentCost)
        {
            var cost = new ResourcesValues
            {
                resourceValues = new List<ResourceValue>()
                {
                    new ResourceValue()
                    {
                        type = ResourceType.BLUE_CRYSTALS,
                        value = currentCost
                    },
                },
            };
            // Crystals are deducted and the resource UI refreshed before the artifact is used for
            // the chosen number of seconds.
            resourceController.resourceData.decreaseResources(cost);
            resourceController.updateUI();
            GlobalDataContainer.It.ArtifactsController.UseArtifact(_ArtifactToUse, (int)UseSlider.value );
            CloseUseView();
        }
        
    }

    public void CloseUseView()
    {
        _UseView.SetActive(false);
    }
    private void OnDisable()
    {
        // Guarded so that nothing is called when the container or its artifacts controller is
        // absent.
        if (GlobalDataContainer.It != null && GlobalDataContainer.It.ArtifactsController != null)
        {
            GlobalDataContainer.It.ArtifactsController.MarkAllArtifactsAsOld();
        }
    }
    private void OnEnable()
    {
        GlobalDataContainer.It.NotificationsManager.RemoveAllNotificationsOfType(NotificationType.ARTIFACT_ADDED);
    }


    private ConstructionObject constructionObj;
    /// <summary>
    /// Stores the construction object in both fields, applies the outline, texts and name from
    /// buildingData, and then always returns to the first page.
    /// </summary>
    public override void SetParams(SpriteConstruction buildingData, ResourcesData resources,
        ConstructionObject obj = null)
    {
        selectedBuilding = obj;
        constructionObj = obj;

        this.buildingData = buildingData;
        setOutline(buildingData.desc.outlineBuildingCard);
        updateLocalizationTexts();
        setName(buildingData.constructionName);
        if (_NameContainer != null)
        {
            // Rebuilds the layout at once so that the name container fits the new name on this
            // frame.
            LayoutRebuilder.ForceRebuildLayoutImmediate(this._NameContainer);
        }

        currentPage = 0;
        updateSlotByPage(currentPage);
        
        controlChangePageButtons();
    }

    protected override void updateTextsFromSelectedBuilding()
    {
        initBuildingName();
        initBuildingDescription();
        initUpgradeButtonLocalization();
        initHeadersTexts();
    }

    protected override void onStart()
    {
        
    }

    protected override void onUpdate()
    {
    }

    public override void onFixedUpdate()
    {
    }

    public override void hidePanel()
    {
        visual.SetActive(false);
    }

    void Awake()
    {
        CardSlots = GetComponentsInChildren<ArtifactsCardSlot>();
    }

    public void UpdateView()
    {
        updateSlotByPage(currentPage);
    }
    
    public void changePageBy(int num)
    {
        currentPage = currentPage + num;
        updateSlotByPage(currentPage);
        
        controlChangePageButtons();
    }


    private void controlChangePageButtons()
    {
        int neededSlots = CardSlots.Length;
        // With no list, the method returns before the page label and the buttons are touched.
        if (GlobalDataContainer.It.ArtifactsController.Artifacts == null) return;
        int currentArtifactCount = GlobalDataContainer.It.ArtifactsController.Artifacts.Count;

        // Ceiling division. For example, 7 artifacts with 3 slots give 2 + 1 = 3 pages. With 0
        // artifacts there are 0 pages, so the next arrow is hidden.
        int maxPages = (currentArtifactCount / neededSlots) + ((currentArtifactCount % neededSlots) == 0 ? 0 : 1);

        // Shown one-based, so page index 0 reads "1".
        pageNumber.SetText($"{currentPage + 1}", true);
        if (currentPage + 1 >= maxPages)
        {
            nextPageButtonImage.enabled = false;
            // Only the Image and Button components are disabled; their GameObjects stay active.
            nextPageButton.enabled = false;
        }
        else
        {
            nextPageButtonImage.enabled = true;
            nextPageButton.enabled = true;
        }

        if (currentPage <= 0)
        {
            previousPageButtonImage.enabled = false;
            previousPageButton.enabled = false;
        }
        else
        {
            previousPageButtonImage.enabled = true;
            previousPageButton.enabled = true;
        }
    }


    public void updateSlotByPage(int pageCount)
    {
        var artifactControl = GlobalDataContainer.It.ArtifactsController;
        int slotCount = CardSlots.Length;

        // Page p shows indices p·n through p·n+n−1. For example, page 2 with 3 slots shows 6, 7
        // and 8. Indices past the end, or a null list, pass null so that the slot shows its empty
        // face.
        int firstShownArtifactIndex = pageCount * slotCount;
        for (int i = 0; i < CardSlots.Length; i++)
        {
            var currentIdx = firstShownArtifactIndex + i;
            Artifact artifact = (artifactControl.Artifacts == null || currentIdx >= artifactControl.Artifacts.Count)
                ? null
                : artifactControl.Artifacts[currentIdx];
            CardSlots[i].ApplyData(artifact);
        }
    }

    /// <summary>
    /// Searches the pages from the first until some slot holds the given data; if none does,
    /// the current page stays.
    /// </summary>
    public void DisplayPageWithArtifact(ArtifactData data)
    {
        
        bool hit = false;
        int startPage = currentPage;
        var artifacts = GlobalDataContainer.It.ArtifactsController.Artifacts;
        // The same ceiling as in controlChangePageButtons: (7 + 3 − 1) / 3 = 3.
        int pages = artifacts == null ? 0 : (artifacts.Count + CardSlots.Length - 1) / CardSlots.Length;
        
        for (int j = 0;j<pages && !hit;j++)
        {
            // Each page is actually applied to the slots, because a match is detected through the
            // slots' IsMatchingArtifact. The loop stops after the first page with a hit, and
            // currentPage is left on it.
            currentPage = j;
            updateSlotByPage(currentPage);
            foreach (var c in CardSlots)
            {
                if (c.IsMatchingArtifact(data))
                {
                    hit = true;
                    break;
                }
            }
        }

        if (!hit)
        {
            currentPage = startPage;
        }
        // Re-applies the final page. This matters when nothing matched, because the slots would
        // otherwise still show the last page searched.
        updateSlotByPage(currentPage);
        controlChangePageButtons();
    }
}
