/*
 * Fills one row of a sinner list from its assigned SimListData: portrait, name, skills, visible
 * modifiers, command-queue icons, traits, sin icon, needs, state, and the limbo and exchange
 * buttons. updateElementValues is the entry point, and each helper reads the assigned character
 * and writes its own widgets. Awake registers two localized texts and subscribes to feature-flag
 * changes, so a blocked marker tracks the DisableBuyFromLimbo flag. The button handlers buy the
 * character from limbo, follow it with the main camera, or open the replace-sinner panel with it
 * selected.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SimListSlot : ListSlot<SimListData>
{
    public Image avatarSlot;
    public Image avatarSlotHair;
    public TextMeshProUGUI simName;
    public Image overallNeeds;
    [SerializeField] private ObjectLocalizedText noQueueLocalizedText;
    [SerializeField] private ObjectLocalizedText limboButtonLocalizedText;
    /// <summary>
    /// Up to queueSlots.Length commands are shown. queueArrowSlots[i-1] is the arrow leading into
    /// queueSlots[i], so the arrow array needs one fewer element.
    /// </summary>
    public Image[] queueSlots = new Image[3];
    public Image[] queueArrowSlots = new Image[2];
    public Image sinImage;
    public Button limboButton;
    [SerializeField] private Image limboButtonPadlock;
    [SerializeField] private Image limboBlockedImage;
    public TaskByTypeImage tasksByType;

    public ModifiersSliderControl modifiersControl;
    [SerializeField] SimListTraitSlot traitsSlot;
    [SerializeField] SimListSkillsSlot skillSlot;
    [SerializeField] SimListNeedColumn needColumn;
    [SerializeField] SimListStateColumn stateColumn;

    [SerializeField]
    private Button _ExchangeButton;
    [SerializeField]
    private GameObject _ExchangeButtonPadlock;
    [SerializeField]
    private GameObject _ExchangeButtonWait;

    public OnHoverTipWindow tipWindow;

    [SerializeField] private List<Image> raycastImages = new List<Image>();
    /// <summary>
    /// Holds each image's raycastTarget from the first time setRaycastImagesStatus sees it.
    /// </summary>
    private Dictionary<Image, bool> raycastInitValues = new Dictionary<Image, bool>();

    private FeaturesFlagsController flagCtrl;

    /// <summary>
    /// Sets the static ReplaceSinnerCard.SelectedSinner before showing the REPLACE_SINNER panel
    /// found on the construction panel.
    /// </summary>
    public void ExchangeClick()
    {
        ReplaceSinnerCard.SelectedSinner = getAssignedValue().character;
        GlobalDataContainer.It.selectionPanelsCtrl.constructionPanel.findPanel(BaseConstruction.BuildingRole.REPLACE_SINNER).showPanel();
    }

    /// <summary>
    /// The first call for an image only records its current state and changes nothing. From the
    /// second call on, images that started with raycasts on get newStatus, while those that started
    /// off are never touched. For example, an image recorded as false stays false even when
    /// newStatus is true.
    /// </summary>
    public void setRaycastImagesStatus(bool newStatus)
    {
        foreach (Image img in raycastImages)
        {
            if (!raycastInitValues.ContainsKey(img)) raycastInitValues.Add(img, img.raycastTarget);
            else {
                bool lastComponentRaycastStatus = false;
                raycastInitValues.TryGetValue(img, out lastComponentRaycastStatus);
                if (lastComponentRaycastStatus==true) img.raycastTarget = newStatus;
            }
        }
    }

    /// <summary>
    /// The current DisableBuyFromLimbo value is applied right after subscribing, so the marker is
    /// correct before any flag change arrives. If the controller is null, no subscription is made.
    /// </summary>
    protected void Awake()
    {
        initLocalization();
        flagCtrl = GlobalDataContainer.It.featuresFlagsController;
        if (GlobalDataContainer.It.featuresFlagsController != null)
        {
            flagCtrl.OnFeatureFlagSet += updateLimboButtonByCross;
            updateLimboButtonByCross(FeatureFlag.DisableBuyFromLimbo, flagCtrl.Get(FeatureFlag.DisableBuyFromLimbo));
        }
    }
    /// <summary>
    /// Reacts only to DisableBuyFromLimbo and ignores other flags. A missing limboBlockedImage is
    /// tolerated.
    /// </summary>
    private void updateLimboButtonByCross(FeatureFlag flag, bool setted)
    {
        if ((flag == FeatureFlag.DisableBuyFromLimbo) && limboBlockedImage != null) limboBlockedImage.enabled = setted;
    }
    /// <summary>
    /// Without the ImpHRAssistant perk, the button is locked and the padlock shown. With the perk,
    /// a positive ImpHRTime disables the button and shows the wait marker; at zero or below the
    /// button is clickable.
    /// </summary>
    private void updateExchangeButton()
    {
        var hellController = GlobalDataContainer.It.hellProgressController;
        var HRPerk = hellController.IsPerkActive(HellProgressPerkName.ImpHRAssistant);
        bool waiting = hellController.ImpHRTime > 0;
        if (HRPerk)
        {
            _ExchangeButton.interactable = !waiting;
            _ExchangeButtonPadlock.SetActive(false);
            _ExchangeButtonWait.SetActive(waiting);
            return;
        }
        _ExchangeButton.interactable = false;
        _ExchangeButtonPadlock.SetActive(true);
        _ExchangeButtonWait.SetActive(false);

    }

    public override void updateElementValues()
    {
        // Every helper below dereferences assignedValue.character, so rows without data are left
        // as they were.
        if (assignedValue==null) return;
        updateAvatarSlot();
        updateNameSlot();
        updateSkills();
        updateModifiersSlots();
        updateQueueSlot();
        updateTraits();
        updateSinImageSlot();
        updateLimboButton();
        updateNeeds();
        updateOverallState();
        updateExchangeButton();
    }

    private void initLocalization()
    {
        limboButtonLocalizedText.registerEventStandalone();
        noQueueLocalizedText.registerEventStandalone();
    }

    public void increaseModifierSlotIndex()
    {
        modifiersControl.increaseModifierSlotIndex();
    }

    public void onSlotClick()
    {
        // Clicks are ignored when the character is missing or in limbo. Otherwise the main camera
        // follows the character with a zero offset.
        SimListData assignedSim = getAssignedValue();
        if (assignedSim != null && assignedSim.character != null && !assignedSim.character.IsInLimbo)
        {
            GlobalDataContainer.It.camsMgr.getMainCamera().setFollowCharacter(assignedSim.character, Vector3.zero, 5);
        }
    }
    public void decreaseModifiersSlotIndex()
    {
        modifiersControl.decreaseModiifierSlotIndex();
    }

    private void updateAvatarSlot()
    {
        // Limbo characters get the limbo portrait and keep their current tint. Others get the
        // normal portrait and a white tint.
        if (assignedValue.character.IsInLimbo) avatarSlot.sprite = assignedValue.character.charParams.charLimboPortrait;
        else
        {
            if (assignedValue.character.charParams != null) avatarSlot.sprite = assignedValue.character.charParams.charPortrait;
            avatarSlot.color = new Color(1f, 1f, 1f);
        }
    }
    private void updateNameSlot()
    {
        if (assignedValue.character.charParams == null) return;
        simName.text = assignedValue.character.charParams.GetSimName();
    }
    private void updateLimboButton()
    {
        // With no limbo buildings built, the button is padlocked. Otherwise it is clickable only
        // when the character is in limbo, the characters manager allows taking from limbo, and
        // either map coordinate is negative. For example, position (-1, 3) enables it and (2, 3)
        // does not.
        if (GlobalDataContainer.It != null && GlobalDataContainer.It.constrMgr.limboBuildingsBuilt <= 0)
        {
            limboButtonPadlock.gameObject.SetActive(true);
            limboButton.interactable = false;
        }
        else
        {
            limboButtonPadlock.gameObject.SetActive(false);
            if (assignedValue.character.IsInLimbo && GlobalDataContainer.It.charsMgr.canGetFromLimbo())
            {
                if (assignedValue.character.MapPositionX < 0 || assignedValue.character.MapPositionY < 0) limboButton.interactable = true;
                else limboButton.interactable = false;
            }
            else limboButton.interactable = false;
        }
    }

    /// <summary>
    /// Re-checks canGetFromLimbo at click time, because the button state reflects only the last
    /// refresh.
    /// </summary>
    public void buyFromLimbo()
    {
        CharactersManager chMgr = GlobalDataContainer.It.charsMgr;
        if (chMgr.canGetFromLimbo())
        {
            chMgr.getFromLimbo(assignedValue.character);
        }
    }

    private void updateModifiersSlots()
    {

        List<CharacterModifiers.CharacterModifierContainer> visibleModifiers = new List<CharacterModifiers.CharacterModifierContainer>();
        // Modifiers flagged hideInUI are dropped first, so the button count and the filled slots
        // cover visible modifiers only.
        for (int i = 0; i < assignedValue.character.modifiers.modifiers.Count; i++)
            if (!assignedValue.character.modifiers.modifiers[i].m.hideInUI) visibleModifiers.Add(assignedValue.character.modifiers.modifiers[i]);

        modifiersControl.updateModifiersButtonsBySlots(visibleModifiers.Count);

        modifiersControl.fillModifiers(visibleModifiers);
    }

    private void updateQueueSlot()
    {
        clearQueueImages();
        // Hidden first, and shown again below only when the command list is empty.
        noQueueLocalizedText.optionalTextContainer.gameObject.SetActive(false);
        List<PriorityCommand> commandsList = assignedValue.character.stateController.commands;
        // Rebuilt each refresh with one entry per displayed command. An entry may be null for
        // command types that have no icon.
        assignedValue.clearQueueElements();
        for (int i = 0; i < commandsList.Count; i++)
        {
            if (i >= queueSlots.Length) return;
            CommandType currType = commandsList[i].getCommandType();
            TaskByTypeImage.TaskByTypeElement tbt = null;
            if (currType == CommandType.BUILD) tbt = tasksByType.getByType(TaskByTypeImage.TaskByType.BUILD);
            else if (currType == CommandType.DECONSTRUCT) tbt = tasksByType.getByType(TaskByTypeImage.TaskByType.DECONSTRUCT);
            else if (currType == CommandType.DIG) tbt = tasksByType.getByType(TaskByTypeImage.TaskByType.DIG);
            else if (currType == CommandType.USE)
            {
                // A USE command is cast as a GroupPriorityCommand whose second sub-command is a
                // Command_UsingConstruction. Any other shape throws.
                Command_UsingConstruction uCons = (Command_UsingConstruction)(((GroupPriorityCommand)commandsList[i]).commandsList[1]);
                tbt = tasksByType.getByType(uCons.construction.construct.constructionTaskType);
            }
            assignedValue.queueElements.Add(tbt);

            Sprite offSpr = null, onSpr = null;
            if (tbt != null && tbt.offSprite != null) offSpr = tbt.offSprite;
            if (tbt != null && tbt.onSprite != null) onSpr = tbt.onSprite;
            // Commands of other types, or whose icon lacks an on-sprite, keep their slot hidden.
            // An arrow is lit before each visible slot after the first; for i = 2, that is the
            // arrow at index 1.
            if (onSpr != null)
            {
                if (i < queueSlots.Length && queueSlots[i] != null) queueSlots[i].gameObject.SetActive(true);
                if(i> 0 && i <= queueArrowSlots.Length && queueArrowSlots[i - 1] != null) queueArrowSlots[i-1].gameObject.SetActive(true);
                if (i < queueSlots.Length && queueSlots[i] != null) queueSlots[i].sprite = onSpr;
            }
        }
        if (commandsList.Count <= 0) noQueueLocalizedText.optionalTextContainer.gameObject.SetActive(true);
    }

    private void clearQueueImages()
    {
        for (int i = 0; i < queueSlots.Length; i++) queueSlots[i].gameObject.SetActive(false);
        for (int i = 0; i < queueArrowSlots.Length; i++) queueArrowSlots[i].gameObject.SetActive(false);
    }

    private void updateSinImageSlot()
    {
        if (assignedValue.character.charParams != null) sinImage.sprite = assignedValue.character.charParams.sin.modifierImage;
    }

    private void updateTraits()
    {
        traitsSlot.updateTraits(assignedValue.character);
    }

    private void updateSkills()
    {
        skillSlot.updateValues(assignedValue.character);
    }

    private void updateNeeds()
    {
        needColumn.updateImageSlots(assignedValue.character.needsControl, true);
    }
    private void updateOverallState()
    {
        stateColumn.updateContent(assignedValue.character, false);
    }


}
