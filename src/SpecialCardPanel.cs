/*
 * Drives a card for a special building that can be upgraded by paying a resource cost. SetParams
 * stores the construction and records the description to show. Update then redraws the button,
 * cost rows, timer and texts every frame while the visual is active. startMonument charges the
 * upgrade cost and starts the upgrade, but only when an upgrade option exists and the cost is
 * affordable. The description captured while the building is WORKING is kept during an upgrade, so
 * the card goes on showing the text from before the upgrade started. Update dereferences
 * currentConstruction, so SetParams must run before the visual is shown.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SpecialCardPanel : BaseCardPanel
{
    [Header("Background")]
    [SerializeField] private Image background = null;
    [SerializeField] private Sprite backgroundWorking = null;
    [SerializeField] private Sprite backgroundDisabled = null;

    [Header("Buttons")]
    [SerializeField] private Button startPauseButton = null;
    private GameObject startPauseButtonGameObject;

    [Header("Timer Text")]
    [SerializeField] private TextMeshProUGUI timerText = null;

    [Header("Localization")]
    public ObjectLocalizedText buttonLabelLocalization = null;
    public ObjectLocalizedText headerLocalization = null;
    public ObjectLocalizedText descriptionLocalization = null;
    public ObjectLocalizedText timerTextLocalization = null;
    public ObjectLocalizedText sufferingCostTextLocalization = null;

    [Header("Localization")]
    [SerializeField]
    private List<TextMeshProUGUI> costsTexts = new List<TextMeshProUGUI>();
    [SerializeField]
    private List<Image> costsSpriteSlots = new List<Image>();
    [SerializeField]
    private List<GameObject> infoRows = new List<GameObject>();
    public TextMeshProUGUI headerText;
    public TextMeshProUGUI descriptionText;
    [SerializeField]
    private List<GameObject> resourcesNeedSlot = new List<GameObject>();
    [SerializeField]private ResourcesData resData;

    [SerializeField]
    private Sprite SufferingSprite;

    [SerializeField][Tooltip("Should we upgrade layers while upgrading construction?")]
    private bool _updateLayers = false;

    private ConstructionObject currentConstruction;

    private ObjectLocalizedText descriptionTextBeforeUpdate;

    private void Start()
    {
        if (startPauseButtonGameObject != null)
        {
            startPauseButtonGameObject = startPauseButton.gameObject;
        }
        startPauseButtonGameObject = startPauseButton.gameObject;
        initLocalization();
    }

    private void initLocalization()
    {
        buttonLabelLocalization.registerEventStandalone();
        descriptionLocalization.registerEventStandalone();
        sufferingCostTextLocalization.registerEventStandalone();
    }

    private void updateResources()
    {

    }

    /// <summary>
    /// Both checks pass before anything is deducted. The cost is removed first, then the
    /// construction is marked as upgrading, its layers are optionally refreshed, and its progress
    /// bar is shown before the card closes.
    /// </summary>
    public void startMonument()
    {
        if( IsUpgradeAvailable() && IsUpgradeAffordable())
        {
            GlobalDataContainer.It.resourcesControl.resourceData.decreaseResources(currentConstruction.construct.desc.upgradeCost, false);
            currentConstruction.setAsUpgrading(false);

            if (_updateLayers) currentConstruction.UpdateLayers();

            currentConstruction.showProgressBar(true);
            hidePanel();
        }
    }

    /// <summary>
    /// The returned option is used as a condition, so availability means an upgrade building option
    /// is set on the description.
    /// </summary>
    private BaseConstruction IsUpgradeAvailable()
    {
        return currentConstruction.construct.desc.upgradeBuildingOption;
    }

    private bool IsUpgradeAffordable()
    {
        return GlobalDataContainer.It.resourcesControl.resourceData.isAffordable(currentConstruction.construct.desc.upgradeCost);
    }

    private void Update()
    {
        // Nothing is refreshed while the card is hidden, which also avoids touching
        // currentConstruction before SetParams.
        if (!visual.activeSelf)
        {
            return;
        }

        if (currentConstruction.status == ConstructionObject.ConstructionStatus.WORKING)
        {
            // The description is refreshed only in the WORKING state. In any other state, such as
            // an upgrade in progress, the last captured text stays.
            descriptionTextBeforeUpdate = currentConstruction.construct.desc.buildingDescriptionInBuildingPaneel;
        }

        updateButtonCtrl();
        updateCostLabel();
        updateTimeLabel();
        updateTexts();

        // This runs after updateCostLabel and overrides its row and button visibility. The first
        // info row and the button end up shown only for a constructed building that has an upgrade
        // option.
        if (currentConstruction.isConstructed() && IsUpgradeAvailable())
        {
            infoRows[0].SetActive(true);
            startPauseButtonGameObject.SetActive(true);
        }
        else
        {
            infoRows[0].SetActive(false);
            startPauseButtonGameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Every slot is hidden first, and then only as many as the upgrade cost has entries are turned
    /// back on. Entries left over from an earlier, longer cost never stay visible.
    /// </summary>
    private void updateCostLabel()
    {
        hideResourcesSlots();

        // With no upgrade option, the suffering cost suffix is cleared and both info rows and the
        // start button are hidden.
        if (!IsUpgradeAvailable())
        {
            sufferingCostTextLocalization.appendAfterText = "";
            sufferingCostTextLocalization.updateText();
            infoRows[0].SetActive(false);
            infoRows[1].SetActive(false);
            startPauseButtonGameObject.SetActive(false);
        }
        else
        {
            ResourcesValues cost = currentConstruction.construct.desc.upgradeCost;
            showResourcesSlots(cost);
            // Cost entries map to slots by position. This loop indexes costsSpriteSlots and
            // costsTexts directly, so those lists need at least as many entries as the cost has.
            for (int i = 0; i < cost.resourceValues.Count; i++)
            {
                Sprite spriteToSet = resData.getSprite(cost.resourceValues[i].type);
                // SUFFERING uses the card's own sprite instead of the one from ResourcesData.
                if (cost.resourceValues[i].type == ResourceType.SUFFERING)
                {
                    spriteToSet = SufferingSprite;
                }
                costsSpriteSlots[i].sprite = spriteToSet;
                costsTexts[i].text = cost.resourceValues[i].value.ToString();
            }
        }
    }

    private void updateTexts()
    {
        headerText.text = currentConstruction.construct.desc.buildingName.getText();
        descriptionText.text = descriptionTextBeforeUpdate.getText();
    }

    /// <summary>
    /// The working background is used when there is no upgrade or the building is not yet
    /// constructed, and the disabled one otherwise. Comparing the current sprite first avoids
    /// calling SetNativeSize when nothing changes.
    /// </summary>
    private void updateBackground()
    {
        if (!IsUpgradeAvailable() || !currentConstruction.isConstructed())
        {
            if (background.sprite != backgroundWorking)
            {
                background.sprite = backgroundWorking;
                background.SetNativeSize();
            }
        }
        else
        {
            if (background.sprite != backgroundDisabled)
            {
                background.sprite = backgroundDisabled;
                background.SetNativeSize();
            }
        }
    }

    private void hideResourcesSlots()
    {
        foreach (GameObject go in resourcesNeedSlot)
        {
            go.SetActive(false);
        }
        infoRows[0].SetActive(false);
    }

    private void showResourcesSlots(ResourcesValues costs)
    {
        infoRows[0].SetActive(true);

        for (int i = 0; i < costs.resourceValues.Count; i++)
        {
            // The bound check skips cost entries beyond the available slots instead of indexing
            // past the list.
            if (i < resourcesNeedSlot.Count) resourcesNeedSlot[i].SetActive(true);
        }
    }

    /// <summary>
    /// A constructed building without an upgrade shows 0. A building still under construction shows
    /// its remaining work points. A constructed building with an upgrade shows the work points
    /// needed to build the upgrade.
    /// </summary>
    void updateTimeLabel()
    {
        if(currentConstruction.isConstructed() && !IsUpgradeAvailable())
        {
            SetTimerText(0);
        }
        else if (!currentConstruction.isConstructed())
        {
            SetTimerText(currentConstruction.GetRequiredWorkPoints());
        }
        else if(IsUpgradeAvailable())
        {
            SetTimerText(currentConstruction.construct.desc.upgradeBuildingOption.workPointsToBuild);
        }
    }

    private float _lastTimer;
    void SetTimerText(float seconds)
    {
        // Changes smaller than 0.01 are ignored, so the label text is not rebuilt every frame for
        // an unchanged value.
        if (Mathf.Abs(_lastTimer - seconds) < 0.01)
            return;

        _lastTimer = seconds;
        // The "F" format uses the current culture's default number of decimal digits.
        timerText.text = string.Format("{0:F}", seconds);
    }

    private void updateButtonCtrl()
    {
        if (startPauseButton == null)
            return;

        // The button is clickable under the same conditions startMonument checks, plus the
        // building being constructed.
        bool _isActive = (currentConstruction.isConstructed() && IsUpgradeAvailable() && IsUpgradeAffordable());
        startPauseButton.interactable = _isActive;
    }

    /// <summary>
    /// The building data and resources arguments are ignored; only the construction object is used.
    /// </summary>
    public override void SetParams(SpriteConstruction buildingData, ResourcesData resources, ConstructionObject obj = null)
    {
        SetParams(obj);
    }

    public void SetParams(ConstructionObject construction)
    {
        currentConstruction = construction;

        // The description is captured when the building is working, or the first time when nothing
        // has been captured yet. Reopening the card during an upgrade keeps the earlier text.
        if (currentConstruction.status == ConstructionObject.ConstructionStatus.WORKING || descriptionTextBeforeUpdate == null)
        {
            descriptionTextBeforeUpdate = currentConstruction.construct.desc.buildingDescriptionInBuildingPaneel;
        }

        currentConstruction.construct.desc.buildingName.updateText();
        descriptionTextBeforeUpdate.updateText();
    }
}
