/*
 * Shows the characters in limbo in pages of card slots and manages a tip window describing the
 * selected building. The list is re-read from the characters manager on enable, on page change,
 * through UpdateLimboSlots(true), and each frame in Update. Refreshing goes through
 * ControlChangePageButtons, which sets the page label and arrow buttons and then fills each
 * LimboCardSlot with a character or null.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LimboCardPanel : BaseCardPanel
{
    [SerializeField] private List<Character> charactersInLimbo;

    [Header("Change page buttons")]
    [SerializeField] private Button previousPageButton;
    [SerializeField] private Button nextPageButton;
    [SerializeField] private Image previousPageButtonImage;
    [SerializeField] private Image nextPageButtonImage;
    [SerializeField] private TextMeshProUGUI pageNumber;

    [Header("Localization")]
    [SerializeField] private ObjectLocalizedText buildingName;

    /// <summary>
    /// Zero-based page index, shown as index plus one. ChangePageBy changes it without clamping, so
    /// only the arrow buttons' enabled state keeps it in range.
    /// </summary>
    private int currentPage;
    [SerializeField] private ConstructionObject selectedBuilding;
    public OnClickTipWindow buildingInfoWindow;
    public static event Action<LimboCardPanel> OnBoughtSinner;
    public ConstructionPanelUniversalData data;
    [SerializeField] private RectTransform limboHeaderText;
    [SerializeField] private LimboCardSlot[] cardSlots = new LimboCardSlot[3];

    public override void SetParams(ConstructionObject construction)
    {
        base.SetParams(construction);
        selectedBuilding = construction;
    }

    /// <summary>
    /// The selected building is replaced only when obj is given; otherwise the previous selection
    /// remains.
    /// </summary>
    public override void SetParams(SpriteConstruction buildingData, ResourcesData resources, ConstructionObject obj = null)
    {
        base.SetParams(buildingData, resources, obj);

        if (obj != null)
        {
            selectedBuilding = obj;
        }
    }

    public void switchBuildingInformationActive(Vector2 pos)
    {
        if (buildingInfoWindow.gameObject.activeSelf)
            hideBuildingInfoWindow();
        else showBuildingInfoWindow(pos);
    }

    public override void hidePanel()
    {
        base.hidePanel();
        hideBuildingInfoWindow();
    }

    public void showBuildingInfoWindow(Vector2 pos)
    {
        buildingInfoWindow.setTitle("", data.tipWindowHeaderColor, false, "");
        buildingInfoWindow.setDesc(getBuildingDescription(), data.tipWindowTextColor);
        buildingInfoWindow.resetParams();
        buildingInfoWindow.gameObject.SetActive(true);

        setBuildingInfoWindowPos(pos);
    }

    public void hideBuildingInfoWindow()
    {
        buildingInfoWindow.gameObject.SetActive(false);
    }

    public string getBuildingDescription()
    {
        // Uses the building's own description when it is non-empty. Otherwise it looks the
        // description up by name and category, reads the text by name alone when found, and falls
        // back to "No description yet". selectedBuilding must be set.
        if (selectedBuilding.construct.desc.buildingDescription.getText() != "")
            return selectedBuilding.construct.desc.buildingDescription.getText();
        else
        {
            var varDesc = GlobalDataContainer.It.gameTexts.getByNameInCategory(selectedBuilding.construct.desc.localization_desc_name, selectedBuilding.construct.desc.localization_desc_category);
            string descText = "No description yet";

            if (varDesc != null)
                descText = GlobalDataContainer.It.gameTexts.getSingleByName(selectedBuilding.construct.desc.localization_desc_name).getText();

            return descText;
        }
    }

    protected void setBuildingInfoWindowPos(Vector2 p)
    {
        buildingInfoWindow.setPosition(p);
    }

    private void Awake()
    {
        buildingName.registerEventStandalone();
    }

    private void OnEnable()
    {
        charactersInLimbo = GlobalDataContainer.It.charsMgr.getCharactersInLimbo();
        UpdateLimboSlots();
        // The header layout rebuild is deferred through Invoke with zero delay instead of running
        // inside OnEnable.
        Invoke("fixHeaderPosition", 0);
    }

    private void fixHeaderPosition()
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(limboHeaderText);
    }

    private void Update()
    {
        int oldCount = charactersInLimbo == null ? 0 : charactersInLimbo.Count;
        charactersInLimbo = GlobalDataContainer.It.charsMgr.getCharactersInLimbo();

        // Only a change in count triggers a refresh, so a list that changes members but keeps its
        // size leaves the cards as they are.
        if (charactersInLimbo.Count != oldCount)
        {
            UpdateLimboSlots();
        }
    }

    public void ChangePageBy(int num)
    {
        currentPage += num;
        charactersInLimbo = GlobalDataContainer.It.charsMgr.getCharactersInLimbo();
        UpdateLimboSlots();
    }

    public void UpdateLimboSlots(bool withList = false)
    {
        if (withList)
            charactersInLimbo = GlobalDataContainer.It.charsMgr.getCharactersInLimbo();

        ControlChangePageButtons();
    }

    private void ControlChangePageButtons()
    {
        pageNumber.SetText(string.Format("{0}", currentPage + 1));
        // Next is disabled once this page reaches the end. With 3 slots and 7 characters, page 0
        // gives 3 < 7 (enabled) and page 2 gives 9 >= 7 (disabled).
        if ((currentPage + 1) * cardSlots.Length >= charactersInLimbo.Count)
        {
            nextPageButtonImage.enabled = false;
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

        PopulateSingleCards(currentPage);
    }

    private void PopulateSingleCards(int pageCount)
    {
        // Slot i shows character page * slots + i, and indexes past the list or below zero give an
        // empty slot. So page 2 with 3 slots and 7 characters shows character 6 in slot 0 and
        // leaves slots 1 and 2 empty.
        int index = pageCount * cardSlots.Length;

        for (int i = 0; i < cardSlots.Length; ++i)
        {
            int actualSimNumber = index + i;

            if (actualSimNumber >= this.charactersInLimbo.Count || actualSimNumber < 0)
            {
                cardSlots[i].PopulateSingleInfoLimboCard(null);
            }

            if (actualSimNumber < this.charactersInLimbo.Count && actualSimNumber >= 0)
            {
                cardSlots[i].PopulateSingleInfoLimboCard(this.charactersInLimbo[actualSimNumber]);
            }
        }
    }

    /// <summary>
    /// Raised by LimboBuySinnerButton after a purchase; the null-conditional call does nothing when
    /// there are no subscribers.
    /// </summary>
    public static void InvokeOnBoughtSinner(LimboCardPanel limboCardPanel)
    {
        OnBoughtSinner?.Invoke(limboCardPanel);
    }
}
