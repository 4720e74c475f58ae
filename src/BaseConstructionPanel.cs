/*
 * Drives the card that shows one selected ConstructionObject. SetParams resets the card, stores
 * the building, its skill and the resources, fills the name, level marks and localized texts, and
 * sets up the overall card. After that, Update and onFixedUpdate refresh the warnings, the upgrade
 * button tint, the cycle timer and the slot add/remove buttons from the stored selectedBuilding.
 * updateCharacters turns each worker slot's state and current command into a portrait, a name and
 * an action icon. Hover and click handlers fill the shared tipWindow or the building info windows
 * from data and the selected building, so most of them need SetParams to have run first.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using UnityEngine.Events;
using System.Text;
using ZalvaTor;
using DG.Tweening;

/// <summary>
/// A card panel for one building at a time. Subclasses change it through the virtual on* hooks, the
/// localization setup methods and the parse methods. The shared state is selectedBuilding, resData,
/// skill and buildingData.
/// </summary>
public class BaseConstructionPanel : BaseCardPanel
{
    [Header("Fields")]
    protected BaseConstruction.BuildingRole _type;
    public virtual BaseConstruction.BuildingRole _Type => _type;

    /// <summary>
    /// Shared colors, sprites and localized texts that almost every display method reads: warning
    /// messages, tooltip titles and slot colors. It must be assigned before onStart runs, because
    /// onStart already reads its warning colors.
    /// </summary>
    public ConstructionPanelUniversalData data;

    /// <summary>
    /// Prefix for resource placeholders in parseResourcesElements. With "r", the first used product
    /// fills ${r1} with its name and ${rv1} with its cost per cycle.
    /// </summary>
    protected string resourceStringToParseUsed = "r";
    protected string productStringToParseUsed = "p";

    [Header("Card-Switch elements")]
    public GameObject _Panel1;
    public GameObject _Panel1Button;
    public GameObject _Panel2;
    public GameObject _Panel2Button;
    public GameObject _CenterButton;
    [Header("Building header elements")]
    public TextMeshProUGUI _Name;
    public RectTransform _NameContainer;
    public Image _Lineart;
    public Button _UpgradeButton;
    /// <summary>
    /// Full marks show every level the building can reach, and the plain marks show the levels
    /// already reached. setUpgradeVisualPotential indexes both lists with the same counter, so they
    /// need the same length.
    /// </summary>
    public List<GameObject> fullLevelMarksSlot;
    public List<GameObject> levelMarksSlots;
    public Button _DisableButton;
    [Header("Effects Elements")]
    public List<GameObject> _EffectSlots;
    public List<GameObject> _EffectArrows;
    [Header("Trait elements")]
    public List<GameObject> _TraitSlots;
    [Header("Sim Elements")]
    public List<GameObject> _SimSlots;
    /// <summary>
    /// _SimSlots, _SimPhotoSlots, _SimNames, _SimAvatarCensorControl, _SimCurrentActionSlots and
    /// _SimAddRemoveButtons are parallel lists. Index i in each one refers to construction slot i.
    /// </summary>
    public List<Image> _SimPhotoSlots;
    public List<AvatarCensorController> _SimAvatarCensorControl;
    public List<Image> _SimCurrentActionSlots;
    public List<TextMeshProUGUI> _SimNames;
    public List<Image> _SimAddRemoveButtons;
    public Sprite _SimDefaultImage;
    /// <summary>
    /// Action icons by index, as chosen in updateCharacters: 0 to 3 for positive evacuation,
    /// hunger, thirst and tiredness effects, 4 for build or deconstruct, and 5 for dig.
    /// </summary>
    public Sprite[] actionSpritesData;
    public TextMeshProUGUI _isComming;
    public int showWaiting = 0;

    [Header("Sim Censor")]
    [SerializeField] private Image bottomCensoredSlot;
    [SerializeField] private Image upCensoredSlot;

    [Header("Cycle Elements")]
    public TextMeshProUGUI _TimerText;
    public Image _TimerImage;
    [Header("Warning panel elements")]
    public GameObject _WarningInfoPanel;
    public TextMeshProUGUI _WarningInfoText;
    public GameObject _WarningInfoPanelSinners;
    public TextMeshProUGUI _WarningInfoTextSinners;
    public Image _WarningInfoPanelBackground;
    public Image _WarningInfoPanelSinnersBackground;
    [Header("Summary Elements")]
    public Image buildingProduct;
    public Image buildingProductBackground;
    public TextMeshProUGUI buildingProductText;
    public TextMeshProUGUI buildingTypeText;
    [Header("Overall Elements")]
    public TextMeshProUGUI baseAmountText;
    public TextMeshProUGUI baseAmountValueText;
    public TextMeshProUGUI bonusAmountText;
    public TextMeshProUGUI bonusAmountValueText;
    public TextMeshProUGUI overallAmountText;
    public TextMeshProUGUI overallAmountValueText;
    public OnHoverTipWindow tipWindow;
    public OnHoverTipWindow buildingInfoWindow;
    public OnClickTipWindow buildingInfoWindowClick;
    public BonusSkillHoverPanelHandler bonusSkillPanel;

    /// <summary>
    /// The effects from the last setEffects call. setEffectTooltip reads them by slot index.
    /// </summary>
    private EffectOnCharAction[] buildingEffects;
    protected ConstructionObject selectedBuilding;
    protected CharacterSkill skill;
    protected ResourcesData resData;
    protected SpriteConstruction buildingData;
    /// <summary>
    /// The slot whose character is shown in the character panel, or -1 when there is none.
    /// charClicked sets it, and setCharactersSlot2 and updatePanel read it to decide when to close
    /// that panel.
    /// </summary>
    public int selectedChar = -1;
    /// <summary>
    /// onFixedUpdate feeds this every fixed step with the cycle timer and the effective cycle
    /// length. resetAll resets it, and updateCharacters passes it the sinners in the cycle.
    /// </summary>
    public BaseConstructionPanelTimerAnimation panelTimer = new BaseConstructionPanelTimerAnimation();
    public BaseConstructionPanelOverallCardBase overallCard = new BaseConstructionPanelOverallCardBase();

    [Header("Localization - ")]
    public LocalizationEvent languageChangedEvent;
    public ObjectLocalizedText skillText;
    public ObjectLocalizedText skillName;

    public ObjectLocalizedText upgradeName;
    public ObjectLocalizedText upgradeDescription;

    public ObjectLocalizedText productGivenTextToParse;

    public ObjectLocalizedText resourceNeedTextToParse;

    public ObjectLocalizedText cycleName;

    public ObjectLocalizedText sinnersHeaderText;
    public ObjectLocalizedText productSectionHeaderText;

    public ObjectLocalizedText overallLeftMiddleHeaderName;
    public ObjectLocalizedText typeName;
    public ObjectLocalizedText cycleTimeText;

    public ObjectLocalizedText skillsHeaderText;

    public ObjectLocalizedText fuseCardText;

    [Header("Localization - Specific")]
    public ObjectLocalizedText buildingName;
    public ObjectLocalizedText buildingDesc;
    public ObjectLocalizedText fuseCardHeader;
    public ObjectLocalizedText fuseCardDesc;
    public ObjectLocalizedText fuseCardTurnOnBtn;

    /// <summary>
    /// Tints for the upgrade button, built in onStart: a green highlight when the upgrade is
    /// affordable and the building is working, a red highlight otherwise.
    /// </summary>
    private ColorBlock upgradeButtonColorsActive;
    private ColorBlock upgradeButtonColorsInactive;
    /// <summary>
    /// The last floating "not enough resources" label. While it is still active,
    /// showNoResourecesAnimText does not spawn another one.
    /// </summary>
    private TextElement noRessourcesInfoText;

    /// <summary>
    /// Start calls the virtual onStart so subclasses can extend startup by overriding it.
    /// </summary>
    private void Start()
    {
        onStart();
    }

    protected virtual void onStart()
    {
        // new ColorBlock() is a zeroed struct. Fields not set here, such as fadeDuration and
        // disabledColor, stay zero: no fade, and transparent black when disabled.
        upgradeButtonColorsActive = new ColorBlock();
        upgradeButtonColorsActive.normalColor = Color.white;
        upgradeButtonColorsActive.highlightedColor = new Color(0.85f, 1f, 0.85f);
        upgradeButtonColorsActive.pressedColor = Color.white;
        upgradeButtonColorsActive.selectedColor = Color.white;
        upgradeButtonColorsActive.colorMultiplier = 1;
        upgradeButtonColorsInactive = new ColorBlock();
        upgradeButtonColorsInactive.normalColor = Color.white;
        upgradeButtonColorsInactive.highlightedColor = new Color(1f, 0.85f, 0.85f);
        upgradeButtonColorsInactive.pressedColor = Color.white;
        upgradeButtonColorsInactive.selectedColor = Color.white;
        upgradeButtonColorsInactive.colorMultiplier = 1;

        if (_WarningInfoPanelBackground)
        {
            _WarningInfoPanelBackground = _WarningInfoPanel.GetComponent<Image>();
            _WarningInfoPanelBackground.color = data._DefaultWarningBackgroundColor;
        }
        // Caches the sinners warning background image and gives it its default color from data.
        if (_WarningInfoPanelSinners != null)
        {
            _WarningInfoPanelSinnersBackground = _WarningInfoPanelSinners.GetComponent<Image>();
            _WarningInfoPanelSinnersBackground.color = data._DefaultWarningSinnersBackgroundColor;
        }
        // Fills the texts first, then registers for language changes so later switches refresh the
        // name and the overall card.
        updateLocalizationTexts();
        setLocalizationAutoUpdate();
    }

    /// <summary>
    /// Seconds that updatePanel accumulates. Once the total passes 1.5, the periodic objective
    /// check runs and the total resets.
    /// </summary>
    private float timerHelper = 0;

    private void Update()
    {
        // Debug aid. Pressing 9 while the card is shown logs each slot's state and its user's
        // name, or NULL when the slot has no controller.
        if (Input.GetKeyDown(KeyCode.Alpha9) && isActiveAndEnabled && selectedBuilding != null && _isComming != null)
        {
            for (var i = 0; i < selectedBuilding.construct.maxCharsUsingObject; i++)
            {
                var charUsing = selectedBuilding.getUserAtSlot(i);
                Debug.Log($"{charUsing.slotState} {(charUsing.controller == null ? "NULL" : charUsing.controller.character.charParams.GetSimName())}");
            }
        }

        onUpdate();
    }

    /// <summary>
    /// Per-frame refresh. With a building selected it updates the warnings; without one it closes a
    /// card that is still visible. The upgrade button and the overall card are refreshed in both
    /// cases.
    /// </summary>
    protected virtual void onUpdate()
    {
        if (selectedBuilding != null)
        {
            updateWarningPanel(selectedBuilding);
        }
        else if (visual.activeInHierarchy)
        {
            hidePanel();
        }
        updateUpgradeButtonStatus();
        overallCard.updateValuesFrom(null);
    }

    /// <summary>
    /// The card always opens on the first of its two switchable sub-panels.
    /// </summary>
    public override void showPanel()
    {
        switchActivePanelsToFirstOne();
        base.showPanel();
    }

    /// <summary>
    /// Returns null when no building is selected instead of dereferencing it.
    /// </summary>
    public BaseConstruction GetSelectedConstruction()
    {
        if (selectedBuilding == null)
        {
            return null;
        }

        return selectedBuilding.construct;
    }

    /// <summary>
    /// Runs every frame. The button is shown only for a selected building that has an upgrade
    /// option and is not being built, not being destroyed and not destroyed. It is tinted active
    /// only when canUpgrade accepts resData and the building is WORKING, the same test tryUpgrade
    /// uses.
    /// </summary>
    private void updateUpgradeButtonStatus()
    {
        bool upgradePossible =
            selectedBuilding
            && selectedBuilding.construct.desc.upgradeBuildingOption
            && selectedBuilding.status != ConstructionObject.ConstructionStatus.CONSTRUCTING
            && selectedBuilding.status != ConstructionObject.ConstructionStatus.DESTROYING
            && selectedBuilding.status != ConstructionObject.ConstructionStatus.DESTROYED;

        if (upgradePossible)
        {
            if (!_UpgradeButton.isActiveAndEnabled)
                _UpgradeButton.gameObject.SetActive(true);

            if (selectedBuilding.canUpgrade(resData) && selectedBuilding.status == ConstructionObject.ConstructionStatus.WORKING)
                _UpgradeButton.colors = upgradeButtonColorsActive;
            else
                _UpgradeButton.colors = upgradeButtonColorsInactive;

            return;
        }

        // Otherwise the button is hidden. _UpgradeButton is null-checked first because this path
        // also runs when no building is selected.
        if (_UpgradeButton != null && _UpgradeButton.isActiveAndEnabled)
            _UpgradeButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hook for subclasses. The base version refreshes everything through
    /// updateTextsFromSelectedBuilding.
    /// </summary>
    protected virtual void updateLocalizationTexts()
    {
        updateTextsFromSelectedBuilding();
    }

    /// <summary>
    /// Registers the overall card's text refresh for language changes. Overrides can register more
    /// callbacks.
    /// </summary>
    protected virtual void setTextsAutoUpdate()
    {
        GlobalDataContainer.It.localizationHandler.languageChanged.registerEvent(overallCard.updateTextsLocalization);
    }

    protected void setLocalizationAutoUpdate()
    {
        GlobalDataContainer.It.localizationHandler.languageChanged.registerEvent(autoUpdateName);
        setTextsAutoUpdate();
    }

    /// <summary>
    /// Language-change callback. It refreshes the header name only when the building has a
    /// non-empty localized name key, then rebuilds the layout so the container fits the new text
    /// length.
    /// </summary>
    private void autoUpdateName()
    {
        if (selectedBuilding != null && selectedBuilding.construct != null && selectedBuilding.construct.desc != null &&
            selectedBuilding.construct.desc.buildingName != null &&
            selectedBuilding.construct.desc.buildingName.textSearch.Name != "")
        {
            if (_Name != null)
            {
                _Name.text = buildingName.getText();
            }
            if (_NameContainer != null)
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate(_NameContainer);
            }
        }
    }

    /// <summary>
    /// Sets the cycle label from data and lets it update itself on language changes. Does nothing
    /// when either the label or data is missing.
    /// </summary>
    protected void initCycleTexts()
    {
        if (cycleName == null || data == null)
        {
            return;
        }

        cycleName.updateTextObject(data.cycleName);
        cycleName.registerEventStandalone();
    }

    protected void initHeadersTexts()
    {
        sinnersHeaderText.registerEventStandalone();
    }

    /// <summary>
    /// Name, description and the disable button need a selected building, so they are skipped when
    /// none is set. The upgrade, cycle and header texts are set either way, and the summary block
    /// needs both its header label and data.
    /// </summary>
    protected virtual void updateTextsFromSelectedBuilding()
    {
        if (selectedBuilding != null)
        {
            initBuildingName();
            initBuildingDescription();

            UpdateDisableButton();
        }
        
        initUpgradeButtonLocalization();
        initCycleTexts();
        initHeadersTexts();
        if (overallLeftMiddleHeaderName != null && data != null)
        {
            overallLeftMiddleHeaderName.updateTextObject(data.productName);
            overallLeftMiddleHeaderName.registerEventStandalone();
            setBuildingsTypeOnCardStandalone();
            cycleTimeText.updateTextObject(data.cycleInSummaryName);
            cycleTimeText.registerEventStandalone();
            productSectionHeaderText.registerEventStandalone();
            // Runs last so it can overwrite the header text that was just set from
            // data.productName.
            updateSkillTextAfterInit();
        }
    }

    /// <summary>
    /// Overrides the summary header. With a skill it shows the skill bonus text. Without one, for
    /// roles other than PRODUCTION and TORTURE, it shows the no-skill text. Production and torture
    /// panels without a skill keep the product name.
    /// </summary>
    protected void updateSkillTextAfterInit()
    {
        if(skill == null && _type != BaseConstruction.BuildingRole.PRODUCTION && _type != BaseConstruction.BuildingRole.TORTURE)
        {
            overallLeftMiddleHeaderName.updateTextObject(GlobalDataContainer.It.localizationHandler.noSkillNeededText);
        }

        if (skill != null)
        {
            overallLeftMiddleHeaderName.updateTextObject(GlobalDataContainer.It.localizationHandler.skillBonusText);
        }
    }

    /// <summary>
    /// Looks up the localized name for this panel's _type and binds it to buildingTypeText so the
    /// label refreshes itself.
    /// </summary>
    protected void setBuildingsTypeOnCardStandalone()
    {
        var textTypeToBeUpdated = GlobalDataContainer.It.localizationHandler.getTypeLocalizedText(_type);
        typeName.updateTextObject(textTypeToBeUpdated);
        typeName.optionalTextContainer = buildingTypeText;
        typeName.registerEventStandalone();
    }

    protected void initBuildingName()
    {
        buildingName.updateTextObject(selectedBuilding.construct.desc.buildingName);
    }

    protected void initBuildingDescription()
    {
        buildingDesc.updateTextObject(selectedBuilding.construct.desc.buildingDescription);
    }

    protected void initUpgradeButtonLocalization()
    {
        upgradeName.registerEventStandalone();
        upgradeDescription.registerEventStandalone();
    }

    public override void hideAllWithSelection()
    {
        base.hideAllWithSelection();
    }

    /// <summary>
    /// Hides both the visual root and this object. It also closes the tip window and both building
    /// info windows so none of them stays open without the card.
    /// </summary>
    public override void hidePanel()
    {
        visual.SetActive(false);
        gameObject.SetActive(false);
        if (tipWindow != null && tipWindow.gameObject != null)
            tipWindow.gameObject.SetActive(false);
        hideBuildingInfoWindow();
    }

    /// <summary>
    /// Chooses censoring or uncensoring of the avatar from the global censor setting.
    /// </summary>
    private void setSimAvatarCensor(Character character)
    {
        if (GlobalDataContainer.It.mainSettings.isCensored)
            censorAvatar(character);
        else
            uncensorAvatar();
    }

    /// <summary>
    /// The bottom overlay is turned on for everyone, the upper one only for MAN; for other sexes
    /// the upper overlay keeps its previous state. A legend's outfit flags can then switch either
    /// overlay off again.
    /// </summary>
    private void censorAvatar(Character character)
    {
        bottomCensoredSlot.gameObject.SetActive(true);

        if (character.charParams.sex == CharacterParameters.Sex.MAN)
        {
            upCensoredSlot.gameObject.SetActive(true);
        }

        if (character.charParams is LegendParameters legendParameters)
        {
            if (legendParameters.outfitSet.upCensored)
                upCensoredSlot.gameObject.SetActive(false);

            if (legendParameters.outfitSet.bottomCensored)
                bottomCensoredSlot.gameObject.SetActive(false);
        }
    }

    private void uncensorAvatar()
    {
        bottomCensoredSlot.gameObject.SetActive(false);
        upCensoredSlot.gameObject.SetActive(false);
    }

    /// <summary>
    /// Upgrades only under the same conditions that tint the button active. Afterwards SetParams
    /// reloads the card so the name, level marks and texts match the new building. The cast
    /// requires the construct to be a SpriteConstruction.
    /// </summary>
    public void tryUpgrade()
    {
        if (selectedBuilding != null && selectedBuilding.construct.desc.upgradeBuildingOption != null)
        {
            if (selectedBuilding.canUpgrade(resData) && selectedBuilding.status == ConstructionObject.ConstructionStatus.WORKING)
            {
                
                GlobalDataContainer.It.constrMgr.upgradeConstruction(selectedBuilding);
                SetParams((SpriteConstruction)selectedBuilding.construct, resData, selectedBuilding);
            }
        }
    }

    /// <summary>
    /// Counts the further upgrades by walking the upgradeBuildingOption chain. If A upgrades to B
    /// and B to C, the loop runs twice from A and returns 2. A building with no option returns 0. A
    /// building must be selected.
    /// </summary>
    public int getUpgradesAvailableFromCurrent()
    {
        int upgradesPossible = 0;
        var obj = selectedBuilding.construct.desc.upgradeBuildingOption;
        while (obj != null)
        {
            obj = obj.desc.upgradeBuildingOption;
            upgradesPossible++;
        }
        return upgradesPossible;
    }

    /// <summary>
    /// Does nothing when the card has no center button. Otherwise the main camera follows the
    /// building, offset by half its bottom size and half its height so it aims at the building's
    /// middle, with 5 as the last argument.
    /// </summary>
    public virtual void onCenterOn()
    {
        if (!_CenterButton)
        {
            return;
        }

        if (selectedBuilding)
        {
            var cam = GlobalDataContainer.It.camsMgr.getMainCamera();
            cam.setFollowTarget(selectedBuilding.transform, new Vector3(0.5f * selectedBuilding.construct.getBottomSize(), 0.5f * selectedBuilding.construct.getHeight(), 0), 5);
        }

    }

    /// <summary>
    /// Toggles the character panel for a slot. An empty slot, a slot waiting for a free character,
    /// or a click on the character already shown closes the panel. Any other slot loads its
    /// character and remembers the slot in selectedChar.
    /// </summary>
    public virtual void charClicked(int id_)
    {
        var panel = GlobalDataContainer.It.selectionPanelsCtrl.characterPanel;

        if (selectedBuilding != null)
        {
            Character sim = null;

            var charUsing = selectedBuilding.getUserAtSlot(id_);
            if (charUsing == null || charUsing.slotState == ConstructionObject.CharUsingConstruct.State.Empty || charUsing.slotState == ConstructionObject.CharUsingConstruct.State.WaitingForFreeCharacter)
            {
                sim = null;
            }
            else
            {
                if (panel.gameObject.activeInHierarchy && panel.character == charUsing.controller.character)
                {
                    sim = null;
                }
                else
                {
                    sim = charUsing.controller.character;
                }
            }

            // Assigned before the branch so a hidden panel does not keep pointing at the previous
            // character.
            panel.character = sim;

            if (sim == null)
            {
                panel.hidePanel();
            }
            else
            {
                panel.paramsChar = sim.charParams;
                panel.character = sim;
                panel.setCharData();
                selectedChar = id_;
                panel.showPanel(false);
            }

        }
    }

    /// <summary>
    /// Releases the slot's user. If the slot is still not Empty afterwards and the building is
    /// disabled, the building is enabled again and the disable button refreshed. The card is
    /// refreshed at the end in every case.
    /// </summary>
    public virtual void onRemoveCharacterClick(int index)
    {
        if (selectedBuilding != null)
        {
            var charSlot = selectedBuilding.getUserAtSlot(index);
            charSlot.ReleaseSlot(true);
            if (charSlot.slotState != ConstructionObject.CharUsingConstruct.State.Empty && selectedBuilding.IsDisabled)
            {
                selectedBuilding.SetDisabled(false);
                UpdateDisableButton();
            }
        }
        else
        {
            showNoResourecesAnimText();
        }

        updatePanel();
    }

    /// <summary>
    /// Spawns a floating 3D "not enough resources" label above the building. It does so only when
    /// the building is in NO_RESOURCES and no earlier label is still active.
    /// </summary>
    private void showNoResourecesAnimText()
    {
        if (selectedBuilding.ProductionState == ConstructionObject.BuildingProductionState.NO_RESOURCES)
        {
            if (noRessourcesInfoText != null && noRessourcesInfoText.gameObject.activeSelf)
            {
                return;
            }

            var pos = (Vector3)selectedBuilding.construct.getConstructionCenterPosition(selectedBuilding.pos);

            var noRes = GlobalDataContainer.It.textAnimManager.CreateTextElement(TextType.Text3D, GlobalDataContainer.It.localizationHandler.notEnoughResources.getText(), pos, Color.white);
            noRessourcesInfoText = noRes;
            var tmp = (TextMeshPro)noRes.getNativeText();
            tmp.alignment = TextAlignmentOptions.Center;
            tmp.font = GlobalDataContainer.It.mainSettings.defaultFont;
            // Sorting order 3000 draws the label above sprites with a lower order in the same
            // sorting layer.
            tmp.sortingOrder = 3000;

            // Moves the label once from 0.9 to 1.3 units above the building's position, shifted
            // 0.5 to the right.
            var movementAnim = new TextAnimationMovement();
            movementAnim.SetAnimationSpeed(1);
            movementAnim.SetLoops(LoopType.Restart, 1);
            movementAnim.SetStartPosition(new Vector3(selectedBuilding.pos.x + 0.5f, selectedBuilding.pos.y + 0.9f, 0));
            movementAnim.SetEndPosition(new Vector3(selectedBuilding.pos.x + 0.5f, selectedBuilding.pos.y + 1.3f, 0));
            noRes.AddOnShowAnimation(movementAnim);

            // Start and end scale are both 1, so this step keeps the size constant.
            var scaleAnim = new TextAnimationScale();
            scaleAnim.SetAnimationSpeed(1);
            scaleAnim.SetLoops(LoopType.Restart, 1);
            scaleAnim.SetStartScale(new Vector3(1, 1, 1));
            scaleAnim.SetEndScale(new Vector3(1, 1, 1));
            noRes.AddOnShowAnimation(scaleAnim);

            // A Yoyo loop run twice goes to opaque white and back once.
            var colorAnim = new TextAnimationColor();
            colorAnim.SetAnimationSpeed(1);
            colorAnim.SetEndColor(new Color(1, 1, 1, 1));
            colorAnim.SetLoops(LoopType.Yoyo, 2);
            noRes.AddOnShowAnimation(colorAnim);
            noRes.OnShowAnimation();
        }
    }

    /// <summary>
    /// Restores the default slot and name colors and clears every censor overlay. _SimNames and
    /// _SimAvatarCensorControl must be at least as long as _SimPhotoSlots.
    /// </summary>
    private void resetCharacterSlotColors()
    {
        for (int i = 0; i < _SimPhotoSlots.Count; i++)
        {
            _SimPhotoSlots[i].color = data._SimSlotDefaultColor;
            _SimNames[i].color = data._SimTextColor;
            _SimAvatarCensorControl[i].controllCensor(null);
        }
    }

    /// <summary>
    /// Marks a slot with the clicked colors from data. resetCharacterSlotColors undoes this.
    /// </summary>
    private void setCharacterSlotClickedVisually(int index)
    {
        _SimPhotoSlots[index].color = data._SlotClickedSlotColor;
        _SimNames[index].color = data._SlotClickedNameColor;
    }

    public virtual void onFirstPanelClick()
    {
        SwitchActivePanels();
    }
    /// <summary>
    /// Same as onFirstPanelClick, but with objectives enabled it also passes 2 to setAsReached.
    /// </summary>
    public virtual void onSecondPanelClick()
    {
        SwitchActivePanels();

        if (GlobalDataContainer.It.mainSettings.useObjectives)
        {
            GlobalDataContainer.It.actionsStatusListen.setAsReached(2);
        }
    }

    /// <summary>
    /// Runs every fixed step while a building is selected. The displayed cycle length is divided by
    /// the number of users, with a minimum divisor of 1. For example, cycle 12, devil decrease 3
    /// and three users give (12 - 3) / 3 = 3; with no users the divisor is 1 and the length stays
    /// 9. CRYSTALS buildings skip the timer.
    /// </summary>
    public override void onFixedUpdate()
    {
        if (selectedBuilding == null)
        {
            return;
        }

        float cycleTimerMultiplicator = 1.0f / Mathf.Max(1, selectedBuilding.getUsersCount());

        if(selectedBuilding.construct.role != BaseConstruction.BuildingRole.CRYSTALS)
            panelTimer.SetAnimTimer(selectedBuilding.CycleTimer, (selectedBuilding.construct.getCycleTime() - selectedBuilding.CycleDecreaseFromDevils) * cycleTimerMultiplicator);

        updatePanel();
    }

    /// <summary>
    /// Called from onFixedUpdate and also after clicks and SetParams. Each call adds
    /// fixedDeltaTime, so extra calls make the 1.5-second check arrive sooner.
    /// </summary>
    public virtual void updatePanel()
    {
        timerHelper += Time.fixedDeltaTime;

        // With a 0.02-second fixed step this runs after about 76 calls. It then reports objective
        // 2 if the second sub-panel is open.
        if(timerHelper > 1.5f)
        {
            if (GlobalDataContainer.It.mainSettings.useObjectives && _Panel2 != null)
            {
                if (_Panel2.activeSelf)
                {
                    GlobalDataContainer.It.actionsStatusListen.setAsReached(2);
                }
            }
            timerHelper = 0;

        }
        // Needs the card to be active, a selected building and the status label.
        if (isActiveAndEnabled && selectedBuilding != null && _isComming != null)
        {
            bool isSomeOneComming = false;
            bool isSomeWaitingForSlot = false;

            // Scans every slot. Any character still on the way takes priority over any slot
            // waiting for a free character when the status text is chosen below.
            for (int i = 0; i < selectedBuilding.construct.maxCharsUsingObject; i++)
            {
                var charUsing = selectedBuilding.getUserAtSlot(i);
                if (charUsing.slotState == ConstructionObject.CharUsingConstruct.State.WaitingForComingCharacter)
                {
                    isSomeOneComming = true;
                }
                else
                if (charUsing.slotState == ConstructionObject.CharUsingConstruct.State.WaitingForFreeCharacter)
                {
                    isSomeWaitingForSlot = true;
                }
            }

            // Each add/remove button gets the Add sprite for an empty slot and Cancel otherwise.
            // The buttons are shown only while the building is WORKING.
            for (var i = 0; i < _SimAddRemoveButtons.Count; i++)
            {
                var charUsing = selectedBuilding.getUserAtSlot(i);
                var status = charUsing.slotState;

                Sprite button = data._Cancel;
                if (status == ConstructionObject.CharUsingConstruct.State.Empty)
                {
                    button = data._Add;
                }

                // If the slot shown in the character panel has become empty or is waiting for a
                // free character, the panel is closed so it does not show a user who left.
                if (selectedChar == i)
                {
                    if ((status == ConstructionObject.CharUsingConstruct.State.Empty)
                        || (status == ConstructionObject.CharUsingConstruct.State.WaitingForFreeCharacter))
                    {
                        var panel = GlobalDataContainer.It.selectionPanelsCtrl.characterPanel;
                        if (panel.gameObject.activeInHierarchy)
                            panel.hidePanel();
                    }
                }


                setSpriteWithDefaultSize(_SimAddRemoveButtons[i], button);
                var active = selectedBuilding.status == ConstructionObject.ConstructionStatus.WORKING;
                _SimAddRemoveButtons[i].gameObject.SetActive(active);
            }


            // Stays empty when no slot is coming or waiting, which clears the label.
            string text = "";
            if (isSomeOneComming)
            {
                text = GlobalDataContainer.It.localizationHandler.buildingCard_someoneIsComming.getText();
            }
            else if (isSomeWaitingForSlot)
            {
                text = GlobalDataContainer.It.localizationHandler.buildingCard_waitingForFreeSinner.getText();
            }

            _isComming.text = text;
        }
    }

    /// <summary>
    /// Shows panel 1 and the button that switches to panel 2. Does nothing unless all four objects
    /// are assigned.
    /// </summary>
    private void switchActivePanelsToFirstOne()
    {
        if (!_Panel1 || !_Panel2 || !_Panel1Button || !_Panel2Button)
        {
            return;
        }
        _Panel1.SetActive(true);
        _Panel1Button.SetActive(false);
        _Panel2.SetActive(false);
        _Panel2Button.SetActive(true);
    }

    /// <summary>
    /// Flips the sub-panels according to whether panel 1 is active. If panel 1 is active, b is
    /// true: panel 1 hides, panel 2 shows, and only the button back to panel 1 stays visible.
    /// </summary>
    private void SwitchActivePanels()
    {
        if (!_Panel1 || !_Panel2 || !_Panel1Button || !_Panel2Button)
        {
            return;
        }
        var b = _Panel1.activeInHierarchy;
        _Panel1.SetActive(!b);
        _Panel1Button.SetActive(b);
        _Panel2.SetActive(b);
        _Panel2Button.SetActive(!b);
    }

    /// <summary>
    /// Loads a building into the card, and the order matters. resetAll clears the old state.
    /// selectedBuilding and buildingData are set before updateLocalizationTexts and setName read
    /// them. obj must not be null because its TimesUpgraded is read. resData is stored before the
    /// overall card is set up and the panel refreshed.
    /// </summary>
    public override void SetParams(SpriteConstruction buildingData, ResourcesData resources, ConstructionObject obj = null)
    {
        // resetAll runs while selectedBuilding still holds the previous building, so its setName
        // call sees that one.
        resetAll();

        // For CRYSTALS buildings setBuildingSkill is skipped, so skill is not updated for them.
        if(buildingData.role != BaseConstruction.BuildingRole.CRYSTALS)
            setBuildingSkill(buildingData.buildingSkill);
        selectedBuilding = obj;
        this.buildingData = buildingData;

        setOutline(buildingData.desc.outlineBuildingCard);
        updateLocalizationTexts();
        setName(buildingData.constructionName);
        setLevel(obj.TimesUpgraded);
        setUpgradeVisualPotential(getUpgradesAvailableFromCurrent());

        if (_NameContainer != null)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(_NameContainer);
        }

        resData = resources;
        overallCard.init(getConstructionProductType(selectedBuilding), obj);
        updatePanel();
    }

    /// <summary>
    /// Clears the product background and stores the skill. With no skill on a panel whose role is
    /// neither PRODUCTION nor TORTURE, it shows the no-skill image. With a skill, it binds the
    /// skill's description and name texts. A missing skill on a production or torture panel leaves
    /// those texts as they were.
    /// </summary>
    public void setBuildingSkill(CharacterSkill charSkill)
    {
        if( buildingProductBackground != null)
        {
            buildingProductBackground.sprite = null;
            buildingProductBackground.color = new Color32(255, 255, 255, 0);
        }

        skill = charSkill;
        if (charSkill == null && _type != BaseConstruction.BuildingRole.PRODUCTION && _type != BaseConstruction.BuildingRole.TORTURE)
        {
            setBlankSkill();
            return;
        }

        if (charSkill != null)
        {
            skill = charSkill;

            skillText.updateTextObject(charSkill.usedSkillTextLocalization.textSearch);
            skillName.updateTextObject(charSkill.usedSkillName);
        }
    }

    /// <summary>
    /// Hides the product icon and shows the no-skill image at full opacity as its background.
    /// </summary>
    private void setBlankSkill()
    {
        buildingProduct.gameObject.SetActive(false);
        buildingProductBackground.sprite = data._NoSkillRequiredImage;
        buildingProductBackground.color = Color.white;
    }

    /// <summary>
    /// An overload that takes character parameters; the base version ignores them and forwards the
    /// call.
    /// </summary>
    public virtual void SetParams(SpriteConstruction buildingData, ResourcesData resources, CharacterParameters[] charParams, ConstructionObject obj = null)
    {
        SetParams(buildingData, resources, obj);
    }

    /// <summary>
    /// Clears the name, level marks, effect slots and timer. setOutline(null) returns at once, so
    /// the old outline stays until SetParams sets the new one.
    /// </summary>
    private void resetAll()
    {
        setName("");
        setOutline(null);
        resetLevels();
        resetEffects();
        panelTimer.Reset();
    }

    /// <summary>
    /// With no building selected, clears the header. With a non-empty localized name key, shows the
    /// localized name. Otherwise shows the raw name passed in.
    /// </summary>
    protected void setName(string name)
    {
        if (selectedBuilding == null)
        {
            if (_Name != null)
                _Name.text = "";
        }
        else if (selectedBuilding.construct.desc.buildingName.textSearch.Name != "")
        {
            if (_Name != null)
            {
                _Name.text = buildingName.getText();
            }
            return;
        }
        else
        {
            
            _Name.text = name;
        }
        
    }

    /// <summary>
    /// A null outline leaves the current line art untouched.
    /// </summary>
    protected void setOutline(Sprite outline)
    {
        if (!outline)
        {
            return;
        }

        setSpriteWithDefaultSize(_Lineart, outline);
    }

    /// <summary>
    /// Sets the sprite and sizes the image to the sprite's pixel rect, so a 128 by 64 sprite gives
    /// a 128 by 64 sizeDelta. A null sprite hides the image instead, and a null image is ignored.
    /// </summary>
    protected void setSpriteWithDefaultSize(Image place, Sprite sprite)
    {
        if ( place == null)
        {
            return;
        }
        
        place.sprite = sprite;

        if (sprite)
        {
            place.enabled = true;
            Vector2 size = new Vector2(sprite.rect.width, sprite.rect.height);
            place.rectTransform.sizeDelta = size;
        }
        else
        {
            place.enabled = false;
        }
    }

    /// <summary>
    /// Fetches the Image on the object. If there is none, the Image overload's null check ends the
    /// call.
    /// </summary>
    protected void setSpriteWithDefaultSize(GameObject slot, Sprite sprite)
    {
        var place = slot.GetComponent<Image>();
        setSpriteWithDefaultSize(place, sprite);
    }

    public void setOverallBonusSkillOrProduct( Sprite image)
    {      
        setSpriteDefault(buildingProduct, image);
    }

    /// <summary>
    /// Unlike setSpriteWithDefaultSize, this keeps the image's size and enabled state.
    /// </summary>
    public void setSpriteDefault(Image slot, Sprite sprite)
    {
        slot.sprite = sprite;
    }

    /// <summary>
    /// Clears all level marks, then turns on the first level of them. level must not exceed
    /// levelMarksSlots.Count.
    /// </summary>
    private void setLevel(int level)
    {
        resetLevels();
        if (levelMarksSlots.Count < 1)
        {
            return;
        }

        for (int i = 0; i < level; ++i)
        {
            levelMarksSlots[i].SetActive(true);
        }
    }

    /// <summary>
    /// Lights one full mark per level already reached plus one per upgrade still available. With
    /// TimesUpgraded 1 and potential 2, the first 3 marks light up. The clearing loop counts
    /// levelMarksSlots but indexes fullLevelMarksSlot, so both lists need equal length.
    /// </summary>
    private void setUpgradeVisualPotential(int potential)
    {
        if (fullLevelMarksSlot.Count < 1)
        {
            return;
        }

        for (int i = 0; i < levelMarksSlots.Count; ++i)
        {
            fullLevelMarksSlot[i].SetActive(false);
        }

        for (int i = 0; i < (selectedBuilding.TimesUpgraded + potential); ++i)
        {
            fullLevelMarksSlot[i].SetActive(true);
        }
        updateUpgradeButtonVisibility(potential);
    }

    /// <summary>
    /// When no upgrade is left, hides the tip window along with the button so an open upgrade
    /// tooltip does not remain.
    /// </summary>
    private void updateUpgradeButtonVisibility(int potential)
    {
        if (potential <= 0)
        {
            tipWindow.gameObject.SetActive(false);
            _UpgradeButton.gameObject.SetActive(false);
        }
        else
        {
            _UpgradeButton.gameObject.SetActive(true);
        }
    }

    private void resetLevels()
    {
        deactvateElementsInList(levelMarksSlots);
    }

    private void resetEffects()
    {
        deactvateElementsInList(_EffectSlots);
    }

    /// <summary>
    /// Hides every element of the list; an empty list does nothing. There are three overloads, for
    /// GameObject, text and image lists.
    /// </summary>
    protected void deactvateElementsInList(List<GameObject> list)
    {
        if (list.Count < 1)
        {
            return;
        }

        foreach (var item in list)
        {
            item.SetActive(false);
        }
    }

    protected void deactvateElementsInList(List<TextMeshProUGUI> list)
    {
        if (list.Count < 1)
        {
            return;
        }

        foreach (var item in list)
        {
            item.gameObject.SetActive(false);
        }
    }

    protected void deactvateElementsInList(List<Image> list)
    {
        if (list.Count < 1)
        {
            return;
        }

        foreach (var item in list)
        {
            item.gameObject.SetActive(false);
        }
    }

    private void setButtonStatus(Button b, bool status)
    {
        if (!b)
        {
            return;
        }

        b.interactable = status;
    }

    /// <summary>
    /// A null sprite leaves the slot unchanged, neither shown nor hidden.
    /// </summary>
    protected void setElementActiveAndSprite(GameObject slot, Sprite sprite)
    {
        if (!sprite)
        {
            return;
        }

        slot.SetActive(true);
        setSpriteWithDefaultSize(slot, sprite);
    }

    /// <summary>
    /// Hides all slots, then fills one slot per sprite in order, so sprites must not outnumber
    /// slots. When either list is empty it does nothing, and previously shown slots stay as they
    /// were.
    /// </summary>
    protected virtual void setSpritesForGameObjects(List<GameObject> productedResourcesSlots, List<Sprite> sprites)
    {
        if (productedResourcesSlots.Count < 1 || sprites.Count < 1)
        {
            return;
        }

        deactvateElementsInList(productedResourcesSlots);

        for (int i = 0; i < sprites.Count; ++i)
        {
            setElementActiveAndSprite(productedResourcesSlots[i], sprites[i]);
        }
    }

    /// <summary>
    /// Clears the arrows and icons and stores effects for the tooltips. It then shows an arrow and
    /// an icon for each non-null effect.
    /// </summary>
    protected void setEffects(EffectOnCharAction[] effects)
    {
        deactvateElementsInList(_EffectArrows);
        deactvateElementsInList(_EffectSlots);
        buildingEffects = effects;

        if (effects == null || _EffectSlots.Count < 1)
        {
            return;
        }

        var spritesList = new List<Sprite>();
        for (int i = 0; i < effects.Length; ++i)
        {
            if (effects[i] == null)
            {
                continue;
            }

            var producedResource = effects[i].type.EffectIcon;
            setEffectArrow(_EffectArrows[i], effects[i].type.positOrNeg);
            spritesList.Add(producedResource);
        }

        setSpritesForGameObjects(_EffectSlots, spritesList);
    }

    /// <summary>
    /// Positive effects get the green down arrow; every other status gets the red up arrow.
    /// </summary>
    private void setEffectArrow(GameObject place, PositNegat status)
    {
        place.SetActive(true);
        if (status == PositNegat.POSITIVE)
        {
            setSpriteWithDefaultSize(place, data._ArrowGreenDown);
        }
        else
        {
            setSpriteWithDefaultSize(place, data._ArrowRedUp);
        }
    }

    private void deactivateCharacterSlots()
    {
        deactvateElementsInList(_SimSlots);
    }

    /// <summary>
    /// Shows the first count slots and hides the rest. A count larger than the slot list changes
    /// nothing.
    /// </summary>
    protected void activateCharacterSlots(int count)
    {
        if (count > _SimSlots.Count)
        {
            return;
        }

        deactivateCharacterSlots();

        for (int i = 0; i < count; ++i)
        {
            _SimSlots[i].SetActive(true);
        }
    }

    /// <summary>
    /// Blink clock for slots waiting for a free character. It grows by 4 per second of deltaTime,
    /// so its integer part changes parity every quarter second and the portrait alternates between
    /// white and red.
    /// </summary>
    float _BlinkDT = 0f;
    /// <summary>
    /// Draws each slot from its state. Empty slots and slots waiting for a free character show the
    /// default portrait with no name or action icon. Occupied slots show the character's portrait,
    /// name, censor overlays and action icon, faded while on a break, waiting for resources or
    /// still coming.
    /// </summary>
    public void setCharactersSlot2(ConstructionObject.CharUsingConstruct[] characters, Sprite[] actionsSprites)
    {
        _BlinkDT += Time.deltaTime * 4f;
        resetCharacterSlotColors();
        var charLen = characters == null ? 0 : characters.Length;

        for (int i = 0; i < characters.Length; ++i)
        {
            var status = characters[i] == null ? ConstructionObject.CharUsingConstruct.State.Empty : characters[i].slotState;

            if (characters[i] == null || status == ConstructionObject.CharUsingConstruct.State.Empty || status == ConstructionObject.CharUsingConstruct.State.WaitingForFreeCharacter)
            {
                if (_SimCurrentActionSlots != null)
                    _SimCurrentActionSlots[i].enabled = false;

                _SimNames[i].text = "";
                setSpriteWithDefaultSize(_SimPhotoSlots[i], _SimDefaultImage);
                // Only slots waiting for a free character blink; empty slots stay white.
                _SimPhotoSlots[i].color = status == ConstructionObject.CharUsingConstruct.State.WaitingForFreeCharacter ? ((int)_BlinkDT % 2 == 0 ? Color.white : Color.red) : Color.white;
                continue;
            }

            var charParams = characters[i].controller.character.charParams;

            _SimPhotoSlots[i].color = Color.white;
            _SimNames[i].text = charParams.GetSimName();

            // Updates the overlays for this character when a censor control exists for the slot.
            if(_SimAvatarCensorControl.Count > i && _SimAvatarCensorControl[i] != null)
            {
                _SimAvatarCensorControl[i].controllCensor(charParams);
            }
          
            setSpriteWithDefaultSize(_SimPhotoSlots[i], charParams.charFigure);
            setSpriteWithDefaultSize(_SimCurrentActionSlots[i], actionsSprites[i]);

            if (status == ConstructionObject.CharUsingConstruct.State.Break 
                || status == ConstructionObject.CharUsingConstruct.State.WaitingForResources
                || status == ConstructionObject.CharUsingConstruct.State.WaitingForComingCharacter)
            {
                // The censor overlays fade to the same 0.4 alpha so they stay in step with the
                // portrait.
                var alphaColor = new Color(1, 1, 1, 0.4f);
                _SimPhotoSlots[i].color = alphaColor;
                _SimAvatarCensorControl[i].upCensoredSlot.color = alphaColor;
                _SimAvatarCensorControl[i].bottomCensoredSlot.color = alphaColor;
            }
            else
            {
                var normalColor = new Color(1, 1, 1, 1);
                _SimPhotoSlots[i].color = normalColor;
                _SimAvatarCensorControl[i].upCensoredSlot.color = normalColor;
                _SimAvatarCensorControl[i].bottomCensoredSlot.color = normalColor;
            }
        }

        // With no slots, the selection is cleared and the character panel closed. With slots but
        // no selected slot, the panel is also kept closed.
        if (charLen == 0)
        {
            selectedChar = -1;
            GlobalDataContainer.It.selectionPanelsCtrl.characterPanel.hidePanel();
        }
        else
        {
            if (selectedChar == -1)
            {
                GlobalDataContainer.It.selectionPanelsCtrl.characterPanel.hidePanel();
            }
        }      
    }

    /// <summary>
    /// Compares sub-traits by name only.
    /// </summary>
    private bool compareTraits(CharacterSubTrait trait1, CharacterSubTrait trait2)
    {
        return trait1.name.Equals(trait2.name);
    }

    public void setChar(int index, Sprite charSprite, string charName)
    {
        _SimNames[index].text = charName;
        setSpriteWithDefaultSize(_SimPhotoSlots[index], charSprite);
    }

    /// <summary>
    /// Builds one entry per construction slot, holding the slot object and an action icon. It then
    /// hands them to setCharactersSlot2, updates the sinner images in the cycle timer, and calls
    /// the afterUpdateCharacters hook.
    /// </summary>
    public void updateCharacters(ConstructionObject obj, BaseConstruction buildingData)
    {
        int count = obj.construct.maxCharsUsingObject;

        // Both arrays have one entry per slot up to maxCharsUsingObject; entries not assigned
        // below stay null.
        var clist = new ConstructionObject.CharUsingConstruct[count];
        var actionsList = new Sprite[count];
        ConstructionObject.CharUsingConstruct charUsing;

        for (var i = 0; i < count; i++)
        {
             charUsing = obj.getUserAtSlot(i);
            clist[i] = charUsing;

            
            // Slots without a user or controller get no icon, as do slots in any state other than
            // Working, Break, WaitingForComingCharacter or WaitingForResources.
            if (charUsing == null || charUsing.controller == null || (charUsing.slotState != ConstructionObject.CharUsingConstruct.State.Working) && (charUsing.slotState != ConstructionObject.CharUsingConstruct.State.Break && charUsing.slotState != ConstructionObject.CharUsingConstruct.State.WaitingForComingCharacter && charUsing.slotState != ConstructionObject.CharUsingConstruct.State.WaitingForResources))
            {
                actionsList[i] = null;
            }
            else if (clist[i].slotState == ConstructionObject.CharUsingConstruct.State.Break || clist[i].slotState == ConstructionObject.CharUsingConstruct.State.WaitingForResources || clist[i].slotState == ConstructionObject.CharUsingConstruct.State.WaitingForComingCharacter)
            {
                // Only Break, WaitingForResources and WaitingForComingCharacter reach this branch;
                // Working slots fall through to the final else and show no icon. Here the icon
                // comes from the character's current command.
                var currentCommand = charUsing.controller.getCurrentCommand();
                if (currentCommand != null && (currentCommand.getCommandType() == CommandType.BUILD || (currentCommand.getCommandType() == CommandType.DECONSTRUCT)))
                {
                    // Build or deconstruct uses icon 4. With fewer than five sprites the slot
                    // keeps its null icon.
                    if (actionSpritesData.Length < 5) continue;
                    actionsList[i] = actionSpritesData[4];
                }
                else if (currentCommand != null && currentCommand.getCommandType() == CommandType.DIG)
                {
                    // Dig uses icon 5, but only when at least six sprites exist.
                    if (actionSpritesData.Length >= 6) actionsList[i] = actionSpritesData[5];
                } else if (currentCommand != null && currentCommand.getCommandType() == CommandType.USE)
                {
                    // For USE, the command must be a GroupPriorityCommand whose second entry is a
                    // Command_UsingConstruction. The icon is chosen from the building that command
                    // uses, not from obj.
                    var subCommand = (Command_UsingConstruction)((GroupPriorityCommand)currentCommand).commandsList[1];
                    var constructionProduct = subCommand.construction.construct.productManagement;
                    // For providing buildings, the first non-null positive effect on evacuation,
                    // hunger, thirst or tiredness picks icons 0 to 3. For effects [null, positive
                    // HUNGER], index 0 sets null, then index 1 sets icon 1 and stops. A null entry
                    // sets null, but a later match still overrides it.
                    if (subCommand.construction.construct.role == BaseConstruction.BuildingRole.PROVIDE)
                    {
                        var effects = constructionProduct.provideType.effect;
                        for (int j = 0; j < effects.Length; j++)
                        {
                            if (effects[j] != null)
                            {
                                if (effects[j].type.needType == CharacterNeedType.EVACUATION && effects[j].type.positOrNeg == PositNegat.POSITIVE)
                                {
                                    actionsList[i] = actionSpritesData[0];
                                    break;
                                }
                                else if (effects[j].type.needType == CharacterNeedType.HUNGER && effects[j].type.positOrNeg == PositNegat.POSITIVE)
                                {
                                    actionsList[i] = actionSpritesData[1];
                                    break;
                                }
                                else if (effects[j].type.needType == CharacterNeedType.THIRST && effects[j].type.positOrNeg == PositNegat.POSITIVE)
                                {
                                    actionsList[i] = actionSpritesData[2];
                                    break;
                                }
                                else if (effects[j].type.needType == CharacterNeedType.TIREDNESS && effects[j].type.positOrNeg == PositNegat.POSITIVE)
                                {
                                    actionsList[i] = actionSpritesData[3];
                                    break;
                                }
                            }
                            else
                            {
                                actionsList[i] = null;
                            }
                        }
                    }
                    else if (subCommand.construction.construct.role == BaseConstruction.BuildingRole.PRODUCTION_PROVIDE)
                    {
                        // Same rule, applied to the productionProvideType effects.
                        var effects = constructionProduct.productionProvideType.effects;
                        for (int j = 0; j < effects.Length; j++)
                        {
                            if (effects[j] != null)
                            {
                                if (effects[j].type.needType == CharacterNeedType.EVACUATION && effects[j].type.positOrNeg == PositNegat.POSITIVE)
                                {
                                    actionsList[i] = actionSpritesData[0];
                                    break;
                                }
                                else if (effects[j].type.needType == CharacterNeedType.HUNGER && effects[j].type.positOrNeg == PositNegat.POSITIVE)
                                {
                                    actionsList[i] = actionSpritesData[1];
                                    break;
                                }
                                else if (effects[j].type.needType == CharacterNeedType.THIRST && effects[j].type.positOrNeg == PositNegat.POSITIVE)
                                {
                                    actionsList[i] = actionSpritesData[2];
                                    break;
                                }
                                else if (effects[j].type.needType == CharacterNeedType.TIREDNESS && effects[j].type.positOrNeg == PositNegat.POSITIVE)
                                {
                                    actionsList[i] = actionSpritesData[3];
                                    break;
                                }
                            }
                            else
                            {
                                actionsList[i] = null;
                            }
                        }
                    }
                    else if (subCommand.construction.construct.role == BaseConstruction.BuildingRole.MANUFACTURE_PROVIDE)
                    {
                        // Same rule, applied to the manufactureProvideType effects.
                        var effects = constructionProduct.manufactureProvideType.effects;
                        for (int j = 0; j < effects.Length; j++)
                        {
                            if (effects[j] != null)
                            {
                                if (effects[j].type.needType == CharacterNeedType.EVACUATION && effects[j].type.positOrNeg == PositNegat.POSITIVE)
                                {
                                    actionsList[i] = actionSpritesData[0];
                                    break;
                                }
                                else if (effects[j].type.needType == CharacterNeedType.HUNGER && effects[j].type.positOrNeg == PositNegat.POSITIVE)
                                {
                                    actionsList[i] = actionSpritesData[1];
                                    break;
                                }
                                else if (effects[j].type.needType == CharacterNeedType.THIRST && effects[j].type.positOrNeg == PositNegat.POSITIVE)
                                {
                                    actionsList[i] = actionSpritesData[2];
                                    break;
                                }
                                else if (effects[j].type.needType == CharacterNeedType.TIREDNESS && effects[j].type.positOrNeg == PositNegat.POSITIVE)
                                {
                                    actionsList[i] = actionSpritesData[3];
                                    break;
                                }
                            }
                            else
                            {
                                actionsList[i] = null;
                            }
                        }
                    }
                    else
                    {
                        // Other roles of the used building show no icon.
                        actionsList[i] = null;
                    }
                }
                else
                {
                    actionsList[i] = null;
                }
            }
            else
            {
                actionsList[i] = null;
            }
        }

        setCharactersSlot2(clist, actionsList);
        panelTimer.SetSinnersImageInCycle(obj.charsUsingConstruction);

        afterUpdateCharacters(clist);
    }

    public virtual void afterUpdateCharacters(ConstructionObject.CharUsingConstruct[] charParams)
    {

    }

    /// <summary>
    /// Shows the default portrait and an empty name in the slot.
    /// </summary>
    public void removeCharVisual(int index)
    {
        setChar(index, _SimDefaultImage, "");
    }

    public void showWarningPanel(bool status)
    {
        if (_WarningInfoPanel == null)
        {
            return;
        }

        _WarningInfoPanel.SetActive(status);
    }

    public void showWarningPanelSinners(bool status)
    {
        if (_WarningInfoPanelSinners == null)
        {
            return;
        }

        _WarningInfoPanelSinners.SetActive(status);
    }

    /// <summary>
    /// Sets the text only when both the panel object and its label exist.
    /// </summary>
    public void setWarningPanelText(GameObject go, TextMeshProUGUI text, string newText)
    {
        if (go == null || text == null)
        {
            return;
        }

        text.text = newText;
    }

    public void updateWarningPanel(ConstructionObject obj)
    {
        // States: NONE and in cycle show no warning. NO_RESOURCES shows the resource
        // warning, and NO_WORKERS shows the worker warning. NO_WORKERS_AND_RESOURCES shows both,
        // and any other state leaves the panels as they were.
        if (obj.ProductionState == ConstructionObject.BuildingProductionState.NONE || obj.ProductionState == ConstructionObject.BuildingProductionState.IN_CYCLE) 
        {
            showWarningPanel(false);
            showWarningPanelSinners(false);
            return;
        }

        if(obj.ProductionState == ConstructionObject.BuildingProductionState.NO_RESOURCES)
        {
            showWarningPanel(true);
            showWarningPanelSinners(false);

            setWarningPanelText(_WarningInfoPanel, _WarningInfoText, data.noResourcesWarning.getText());
            _WarningInfoText.color = data._DefaultWarningTextColor;
            return;
        }

        if(obj.ProductionState == ConstructionObject.BuildingProductionState.NO_WORKERS)
        {
            showWarningPanel(false);
            showWarningPanelSinners(true);

            if (_WarningInfoPanelSinners != null && _WarningInfoTextSinners != null)
            {
                setWarningPanelText(_WarningInfoPanelSinners, _WarningInfoTextSinners, data.noSinnersWarning.getText());
                _WarningInfoTextSinners.color = data._DefaultWarningTextSinnersColor;
            }
            return;
        }

        if (obj.ProductionState == ConstructionObject.BuildingProductionState.NO_WORKERS_AND_RESOURCES)
        {
            showWarningPanel(true);
            showWarningPanelSinners(true);

            setWarningPanelText(_WarningInfoPanel, _WarningInfoText, data.noResourcesWarning.getText());
            _WarningInfoText.color = data._DefaultWarningTextColor;

            setWarningPanelText(_WarningInfoPanelSinners, _WarningInfoTextSinners, data.noSinnersWarning.getText());
            _WarningInfoTextSinners.color = data._DefaultWarningTextSinnersColor;
        }
    }

    /// <summary>
    /// Wraps the text in a TextMeshPro color tag with eight hex digits including alpha. Opaque red
    /// gives "&lt;color=#FF0000FF&gt;text&lt;/color&gt;".
    /// </summary>
    protected string getTextColoredString(Color32 color, string text)
    {
        string hexCodeColor = ColorUtility.ToHtmlStringRGBA(color);
        string parsedText = "<color=#" + hexCodeColor + ">" + text + "</color>";
        return parsedText;
    }

    public void onEndHover()
    {
        tipWindow.gameObject.SetActive(false);
    }

    protected void setTapWindowPos(Vector2 p)
    {
        var ms = Mouse.current.position.ReadValue();
        tipWindow.setPosition(p);
    }

    /// <summary>
    /// Moves whichever building info windows are assigned to the same point.
    /// </summary>
    protected void setBuildingInfoWindowPos(Vector2 p)
    {
        if(buildingInfoWindowClick != null)
        {
            buildingInfoWindowClick.setPosition(p);
        }
        
        if(buildingInfoWindow != null)
        {
            buildingInfoWindow.setPosition(p);
        }

    }

    /// <summary>
    /// Converts screen fractions to pixels. On a 1920 by 1080 screen, (-0.015, 0.015) gives (-28.8,
    /// 16.2), which the hover handlers add to the pointer position.
    /// </summary>
    protected Vector2 getPercOffset(float xPerc, float yPerc)
    {
        return new Vector2(Screen.width * xPerc, Screen.height * yPerc);
    }

    public void onCycleHover(Vector2 p)
    {
        setCycleTooltip();

        tipWindow.gameObject.SetActive(true);
        setTapWindowPos(p + getPercOffset(-0.015f, 0.015f));
    }

    /// <summary>
    /// Fills the title and description from data's cycle texts. Overrides can change the content
    /// while onCycleHover keeps the show-and-place steps.
    /// </summary>
    public virtual void setCycleTooltip()
    {
        tipWindow.setTitle(data.cycleName.getText(), data.tipWindowHeaderColor);
        tipWindow.setDesc(data.cycleDescription.getText(), data.tipWindowTextColor);
        tipWindow.resetParams();
    }

    public void onEffectTooltip(Vector2 p, int index)
    {
        setEffectTooltip(index);

        tipWindow.gameObject.SetActive(true);
        setTapWindowPos(p + getPercOffset(-0.015f, -0.015f));
    }

    /// <summary>
    /// Does nothing for an index whose effect is null. The title appends the value per second in
    /// parentheses, for example "Name (0.5)".
    /// </summary>
    public virtual void setEffectTooltip(int index)
    {
        var e = buildingEffects[index];
        if (e == null)
        {
            return;
        }

        tipWindow.setTitle(e.type.effectNameText.getText() + " (" + e.valuePerSec + ")" , data.tipWindowHeaderColor);
        tipWindow.setDesc(e.type.effectDescText.getText(), data.tipWindowTextColor);
        tipWindow.resetParams();
    }

    /// <summary>
    /// Does nothing without a skill, so no stale skill tooltip opens.
    /// </summary>
    public void onStartHoverSkill(Vector2 p)
    {
        if (skill == null)
        {
            return;
        }
        tipWindow.setTitle(skillName.getText(), data.tipWindowHeaderColor);
        tipWindow.setDesc(getDescriptionForSkill(skill), data.tipWindowTextColor);
        tipWindow.resetParams();

        tipWindow.gameObject.SetActive(true);
        setTapWindowPos(p + getPercOffset(-0.015f, 0.015f));
    }

    private string getDescriptionForSkill(CharacterSkill s)
    {
        if (s == null)
        {
            return null;
        }
        return s.usedSkillTextLocalization.getText();
    }

    public void onStartHoverProduct(Vector2 p)
    {
        tipWindow.setTitle(data.productName.getText(), data.tipWindowHeaderColor);
        tipWindow.setDesc(data.productDescription.getText(), data.tipWindowTextColor);
        tipWindow.resetParams();

        tipWindow.gameObject.SetActive(true);
        setTapWindowPos(p + getPercOffset(-0.015f, 0.015f));
    }

    public virtual void onStartHoverType(Vector2 p)
    {
        tipWindow.setTitle(data.typeName.getText(), data.tipWindowHeaderColor);
        tipWindow.setDesc(data.typeDescription.getText(), data.tipWindowTextColor);
        tipWindow.resetParams();

        tipWindow.gameObject.SetActive(true);
        setTapWindowPos(p + getPercOffset(-0.015f, 0.015f));
    }

    public void onStartHoverCycleInSummary(Vector2 p)
    {
        tipWindow.setTitle(data.cycleInSummaryName.getText(), data.tipWindowHeaderColor);
        tipWindow.setDesc(data.cycleInSummary.getText(), data.tipWindowTextColor);
        tipWindow.resetParams();

        tipWindow.gameObject.SetActive(true);
        setTapWindowPos(p);
    }

    /// <summary>
    /// Decides by the hover window's activeSelf, so buildingInfoWindow must be assigned even when
    /// the click window is the one shown.
    /// </summary>
    public void switchBuildingInformationActive(Vector2 pos)
    {
        if (buildingInfoWindow.gameObject.activeSelf)
        {
            hideBuildingInfoWindow();
            return;
        }
        showBuildingInfoWindow(pos);
    }

    public void hideBuildingInfoWindow()
    {
        if (buildingInfoWindowClick != null)
        {
            buildingInfoWindowClick.gameObject.SetActive(false);
        }
        if (buildingInfoWindow != null)
        {
            buildingInfoWindow.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Uses the click-style window when it is assigned and returns after showing it; otherwise uses
    /// the hover window. A building must be selected for the title.
    /// </summary>
    public void showBuildingInfoWindow(Vector2 pos)
    {
        if (buildingInfoWindowClick != null)
        {
            buildingInfoWindowClick.setTitle(selectedBuilding.construct.desc.localization_name_displayedName, data.tipWindowHeaderColor, false, "");
            buildingInfoWindowClick.setDesc(getBuildingDescription(), data.tipWindowTextColor);
            buildingInfoWindowClick.resetParams();

            buildingInfoWindowClick.gameObject.SetActive(true);
            setBuildingInfoWindowPos(pos);
            return;
        }

        buildingInfoWindow.setTitle(selectedBuilding.construct.desc.localization_name_displayedName, data.tipWindowHeaderColor);
        buildingInfoWindow.setDesc(getBuildingDescription(), data.tipWindowTextColor);
        buildingInfoWindow.resetParams();

        buildingInfoWindow.gameObject.SetActive(true);
        setBuildingInfoWindowPos(pos);
    }

    /// <summary>
    /// Uses the localized description when its key is set. Otherwise it looks up the building's
    /// description name in its category and, when found, reads the text by name alone. With no
    /// match it returns a fixed English placeholder.
    /// </summary>
    public string getBuildingDescription()
    {
        if (buildingDesc.textSearch.Name != "")
        {
            return buildingDesc.getText();
        }

        var textLoc = GlobalDataContainer.It.gameTexts.getByNameInCategory(selectedBuilding.construct.desc.localization_desc_name, selectedBuilding.construct.desc.localization_desc_category);
        string textToShow = "No description yet";
        if (textLoc != null)
            textToShow = GlobalDataContainer.It.gameTexts.getSingleByName(selectedBuilding.construct.desc.localization_desc_name).getText();

        return textToShow;

    }

    /// <summary>
    /// The title is enlarged with a relative size tag, and the description lists the upgrade costs
    /// from parseUpgradeValue.
    /// </summary>
    public virtual void onStartHoverUpgrade(Vector2 p)
    {

        var titleUpgradeName = "<size=+20>" + data.upgradeeDescriptionName.getText() + "</size>";
        tipWindow.setTitle(titleUpgradeName, data.tipWindowHeaderColor);
        
        var textToShow = parseUpgradeValue();
        getUpgradeEffectOnProducftion();
        tipWindow.setDesc(textToShow ?? "", data.tipWindowTextColor);
        tipWindow.resetParams();

        tipWindow.gameObject.SetActive(true);
        setTapWindowPos(p + getPercOffset(-0.015f, 0.015f));
    }

    /// <summary>
    /// Lists each upgrade cost as "name: value", joined by &lt;br&gt; with no break after the last
    /// entry. Costs greater than the current stock are colored with HellTheme.Highlight1. For costs
    /// 5 and 10 with 3 and 20 in stock, the first value is colored and the second is plain.
    /// </summary>
    protected string parseUpgradeValue()
    {
        string textToParse = "";
        int index = 0;

        foreach (var res in buildingData.desc.upgradeCost.resourceValues)
        {
            var resName = resData.getResourceName(res.type);
            var resValue = "";

            if (resData.getValue(res.type) < res.value)
            {
                var htmlStrColor = ColorUtility.ToHtmlStringRGB(HellTheme.Highlight1);
                resValue = $"<color=#{htmlStrColor}>{res.value}</color>";
            }
            else
            {
                resValue = res.value.ToString();
            }

            textToParse = textToParse + resName + ": " + resValue;
            if (index < buildingData.desc.upgradeCost.resourceValues.Count - 1)
            {
                textToParse += "<br>";
            }
            index++;
        }
        return textToParse;
    }

    /// <summary>
    /// Needs an upgrade option. For PROVIDE buildings it lists each non-null current effect with
    /// its before and after value per second, pairing effects by index. For other roles it compares
    /// the product base values.
    /// </summary>
    string getUpgradeEffectOnProducftion()
    {
        var currentProduct = getConstructionProductType(selectedBuilding);
        var upgradedProduct = getConstructionProductType(selectedBuilding.construct.desc.upgradeBuildingOption);
        Debug.Log(currentProduct);
        Debug.Log(upgradedProduct);

        string effectsText = "Effects on character<br>";
        var currentEffects = currentProduct.GetEffectsOnCharacters();
        var upgradedEffects = upgradedProduct.GetEffectsOnCharacters();

        if (selectedBuilding.construct.role == BaseConstruction.BuildingRole.PROVIDE)
        {
            for (int i = 0; i < currentEffects.Length; i++)
            {
                var currentEffect = currentEffects[i];
                if (currentEffect == null)
                {
                    continue;
                }

                var upgradedEffect = upgradedEffects[i];
                effectsText = effectsText + currentEffect.type.effectNameText.getText() + "<br> <color=#AA0000>Before: " + currentEffect.valuePerSec + "</color> <color=#00AA00> After: " + upgradedEffect.valuePerSec + "</color><br>";
            }
            return "<br><br> " + effectsText;
        }

        return "<br><br>Upgrade Effect on Production: <br><color=#AA0000>Before: " + currentProduct.GetBaseValue() + "</color> <color=#00AA00>After: " + upgradedProduct.GetBaseValue() + "</color>";
    }

    /// <summary>
    /// Picks the product settings that match the construction's role. Roles not listed here, such
    /// as CRYSTALS, fall back to productionType.
    /// </summary>
    public static ConstructionProduct.BaseType getConstructionProductType(BaseConstruction obj)
    {
        switch (obj.role)
        {
            case BaseConstruction.BuildingRole.MANUFACTURE:
                return obj.productManagement.manufactureType;
            case BaseConstruction.BuildingRole.MANUFACTURE_PROVIDE:
                return obj.productManagement.manufactureProvideType;
            case BaseConstruction.BuildingRole.PRODUCTION:
                return obj.productManagement.productionType;
            case BaseConstruction.BuildingRole.PRODUCTION_PROVIDE:
                return obj.productManagement.productionProvideType;
            case BaseConstruction.BuildingRole.PROVIDE:
                return obj.productManagement.provideType;
            case BaseConstruction.BuildingRole.TORTURE:
                return obj.productManagement.tortureType;
            default:
                return obj.productManagement.productionType;
        }
    }

    private ConstructionProduct.BaseType getConstructionProductType(ConstructionObject selectedBuilding)
    {
        return getConstructionProductType(selectedBuilding.construct);
    }

    public virtual void onStartHoverProduct(Vector2 p, int index)
    {
       
    }

    /// <summary>
    /// Replaces ${product} with resName and ${value} with the value as formatted by the current
    /// culture. "${value} ${product}" with 2 and "Iron" gives "2 Iron".
    /// </summary>
    protected virtual string parseProductDescription(string description, string resName, float value = 0)
    {
        description = description.Replace("${product}", resName);
        description = description.Replace("${value}", value.ToString());
        return description;
    }

    /// <summary>
    /// Fills the resource placeholders from the manufacture settings' used products, then passes
    /// the text to parseProductedProductsElements. The base version of that second step returns the
    /// text unchanged.
    /// </summary>
    protected virtual string productParser(string textToParse)
    {
        var retValue = textToParse;
        var manProduct = selectedBuilding.construct.productManagement.manufactureType;
        retValue = parseResourcesElements(manProduct.usedProductsForCreation, retValue);
        retValue = parseProductedProductsElements(retValue);
        return retValue;
    }

    /// <summary>
    /// Placeholders are 1-based: for the second used product, ${r2} becomes its resource name and
    /// ${rv2} its cost per cycle in lower case. StringBuilder.Replace replaces every occurrence.
    /// </summary>
    protected string parseResourcesElements(ConstructionProduct.UsedProduct[] resources, string stringToParse)
    {
        StringBuilder helperString = new StringBuilder(stringToParse);

        for (int i = 0; i < resources.Length; i++)
        {
            var str1 = resData.getResourceName(resources[i].resourceType);

            helperString.Replace("${" + resourceStringToParseUsed + (i + 1) + "}", str1).
                Replace("${" + resourceStringToParseUsed + "v" + (i + 1) + "}", resources[i].costPerCycle.ToString().ToLower());
        }

        return helperString.ToString();
    }

    protected virtual string parseProductedProductsElements(string stringToParse)
    {
        return stringToParse;
    }

    /// <summary>
    /// Toggles the building's disabled flag and retints the button. A building must be selected.
    /// </summary>
    public void DisableButtonClickHandler()
    {
        selectedBuilding.SetDisabled(!selectedBuilding.IsDisabled);
        UpdateDisableButton();
    }

    /// <summary>
    /// Tints the button with the theme's on or off color. Whenever the button is assigned, a
    /// building must be selected.
    /// </summary>
    public void UpdateDisableButton()
    {
        if(_DisableButton != null)
            _DisableButton.targetGraphic.color = selectedBuilding.IsDisabled ? HellTheme.DisabledOn : HellTheme.DisabledOff;
    }
}
