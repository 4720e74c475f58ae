/*
 * Shows the selected character on a card panel: name, age, sex, portrait, need sliders, modifiers,
 * traits, skills, sin and up to three queued actions, plus a second view with skill bars and
 * priority toggles. setCharData fills the panel once from paramsChar and character, which must
 * both be set first. After that, FixedUpdate refreshes the action icons and modifiers every
 * physics step, and either the need sliders or the second view, depending on which one is showing.
 * The hover handlers all share one tooltip window. The action tooltips read lastElements, which
 * updateActionPanel rewrites each step.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ZalvaTor.HellArchitect.UI.Characters;
using Button = UnityEngine.UI.Button;

public class SelectedInfoPanel_Character : BaseCardPanel
{
    [Header("UI Data")]
    public TextMeshProUGUI[] uiData;

    /// <summary>
    /// Toggled as a pair with secondPanelActiveImage: while the base panel shows, this one is
    /// disabled and the other enabled; while the second view shows, the reverse.
    /// </summary>
    [SerializeField] Image firstPanelActiveImage;
    [SerializeField] Image secondPanelActiveImage;

    [Header("Char Data")]
    public Image portraitImage;

    [Header("Interaction")]
    public CharacterSkill[] skills;

    public ParamatersTraitsPanel traitsPanel;
    public ParamatersTraitsPanel traitsPanel2;

    public ModifiersPanel modifiersPanel;

    public OnHoverTipWindow tipWindow;
    public SanityPanel sanityPanel;
    public Color tipWindowTitleColor = Color.green;
    public Color tipWindowRedColor = Color.red;
    public Color tipWindowTextColor = Color.grey;

    public GameObject basePanel;
    public GameObject basePanel_Button;
    public GameObject secondPanel;
    public GameObject secondPanel2;
    public GameObject secondPanel_Button;

    public Sprite[] statusImages;

    [Header("SecondPanel2")]
    public TextMeshProUGUI[] secondPanelSkillNames;
    public GameObject[] secondPanelPrioLow;
    public GameObject[] secondPanelPrioHigh;
    public Image[] secondPanelSkillBars;
    public Sprite secondPanelSkillBarFull;
    public Sprite secondPanelSkillBarGreen;
    public Sprite secondPanelSkillBarEmpty;
    public Sprite secondPanelSkillBarA;
    public Sprite secondPanelSkillBarB;
    public Sprite secondPanelSkillBarC;
    public Image[] secondPanelSkillMods;
    public TextMeshProUGUI secondPanelSkillsLabel;
    public TextMeshProUGUI secondPanelTraitsLabel;
    public TextMeshProUGUI[] secondPanelPrioLabels;
    public TextMeshProUGUI[] secondPanelPrioLowLabels;
    public TextMeshProUGUI[] secondPanelPrioHighLabels;

    [Header("Data")]
    public CharacterParameters paramsChar;

    public Character character;

    [Header("Hunger")]
    public NeedSection hungerSliderContainer;

    public GameObject hungerSlider;
    public TextMeshProUGUI hungerTextValue;
    public Image hungerSliderSprite;

    [Header("Thirst")]
    public NeedSection thirstSliderContainer;

    public GameObject thirstSlider;
    public TextMeshProUGUI thirstTextValue;
    public Image thirstliderSprite;

    [Header("Tiredness")]
    public NeedSection tirednessSliderContainer;

    public GameObject tirednessSlider;
    public TextMeshProUGUI tirednessTextValue;
    public Image tirednessSliderSprite;

    [Header("Evacuation")]
    public NeedSection evacuationSliderContainer;

    public GameObject evacuationSlider;
    public TextMeshProUGUI evacuationTextValue;
    public Image evacuationSprite;

    [Header("Actions")]
    public TaskByTypeImage tasksByType;

    /// <summary>
    /// Task elements behind the visible action icons, stored in display order by updateActionPanel;
    /// a null slot means no icon is shown there, and the action hover handlers read it by slot
    /// index.
    /// </summary>
    private TaskByTypeImage.TaskByTypeElement[] lastElements = new TaskByTypeImage.TaskByTypeElement[3];
    public Image[] actions;
    public Image[] arrowsActions;
    public TextMeshProUGUI barteningSkillValue;
    public TextMeshProUGUI cookingSkillValue;
    public TextMeshProUGUI diggingSkillValue;
    public TextMeshProUGUI craftingSkillValue;
    public TextMeshProUGUI constructingSkillValue;
    public TextMeshProUGUI researchingSkillValue;

    [Header("Sin")]
    public Image sinImage;

    [Header("Closing Buttons")]
    [SerializeField]
    private Button _closeButtonSingleCard;

    [SerializeField]
    private Button _closeButtonSecondCard;

    [Header("Skills")]
    public Color skillBaseTextColor = Color.grey;

    public Color skillBuffTextColor = Color.green;
    public Color skillNerfTextColor = Color.red;

    [Header("Localizaation")]
    public ObjectLocalizedText queueText;

    public ObjectLocalizedText sinHeaderText;
    public ObjectLocalizedText traitsHeaderText;
    public ObjectLocalizedText followCameraHeaderText;
    public ObjectLocalizedText followCameraDescText;

    public List<ObjectLocalizedText> skillNames;

    [Header("NeedsPanels")]
    public NeedIconElement[] needIconElements = new NeedIconElement[4];

    public ObjectLocalizedText SanityText;
    public ObjectLocalizedText ModifiersText;
    public ObjectLocalizedText TraitsText;
    public ObjectLocalizedText SkillsText;
    public ObjectLocalizedText PrioText;
    public ObjectLocalizedText PrioLowText;
    public ObjectLocalizedText PrioHighText;

    [SerializeField]
    private ObjectLocalizedText prioritesBlockedHeaderText;

    [SerializeField]
    private ObjectLocalizedText prioritesBlockedDescriptionText;

    public override void init()
    {
        base.init();
    }

    protected void Awake()
    {
        // Localization is set up once, when the component awakes, before any handler reads the
        // texts.
        initLocalization();
    }

    private void initLocalization()
    {
        queueText.registerEventStandalone();
        sinHeaderText.registerEventStandalone();
        traitsHeaderText.registerEventStandalone();
        // The follow-camera texts get a single updateText call here, where the other texts get
        // registerEventStandalone.
        followCameraHeaderText.updateText();
        followCameraDescText.updateText();
        SanityText.registerEventStandalone();
        ModifiersText.registerEventStandalone();
        TraitsText.registerEventStandalone();
        SkillsText.registerEventStandalone();
        PrioLowText.registerEventStandalone();
        PrioHighText.registerEventStandalone();
        PrioText.registerEventStandalone();
        prioritesBlockedHeaderText.registerEventStandalone();
        prioritesBlockedDescriptionText.registerEventStandalone();

        // Each skill name in the list is registered the same way as the fixed texts above.
        foreach (ObjectLocalizedText item in skillNames)
        {
            item.registerEventStandalone();
        }
    }

    private void setCharacterSin()
    {
        // Only the icon is set here; the sin's name and description are built on demand in
        // onSinHover.
        Sin s = paramsChar.sin;
        sinImage.sprite = s.modifierImage;
    }

    public void onSinHover(Vector2 p)
    {
        Sin s = paramsChar.sin;
        tipWindow.setTitle(s.modifierNameText.getText(), tipWindowTitleColor);
        // getDesc is called with both arguments null, so the description does not depend on any
        // particular context object.
        tipWindow.setDesc(s.getDesc(null, null), tipWindowTextColor);
        tipWindow.resetParams();
        tipWindow.hideParamsContainer();
        tipWindow.SetActive(true);
        // Places the tooltip at the pointer shifted by 2% of screen width and 2% of screen height;
        // getPercOffset has a worked example.
        setTapWindowPos(p + getPercOffset(-0.02f, 0.02f));
    }

    public void onPrioritiesBlockedHover(Vector2 p)
    {
        tipWindow.setTitle(prioritesBlockedHeaderText.getText(), tipWindowTitleColor);
        tipWindow.setDesc(prioritesBlockedDescriptionText.getText(), tipWindowTextColor);
        tipWindow.resetParams();
        tipWindow.hideParamsContainer();
        tipWindow.SetActive(true);
        setTapWindowPos(p + getPercOffset(-0.02f, 0.02f));
    }

    public void onCameraCenterClicked()
    {
        // A character in limbo is not followed; FixedUpdate also closes the panel in that state.
        if (character.IsInLimbo)
        {
            return;
        }
        GlobalDataContainer.It.camsMgr.getMainCamera().setFollowCharacter(character, new Vector3(0.5f, 0.5f, 0.0f), 5.0f);
    }

    private void setTapWindowPos(Vector2 p)
    {
        tipWindow.setPosition(p);
    }

    public void onStartHover_FollowCam(Vector2 p)
    {
        tipWindow.setTitle(followCameraHeaderText.getText(), tipWindowTitleColor);
        tipWindow.setDesc(followCameraDescText.getText(), tipWindowTextColor);
        tipWindow.resetParams();
        tipWindow.hideParamsContainer();
        tipWindow.SetActive(true);
        setTapWindowPos(p + getPercOffset(-0.02f, 0.02f));
    }

    private Vector2 getPercOffset(float xPerc, float yPerc)
    {
        return new Vector2(Screen.width * xPerc, Screen.height * yPerc);
    }

    public void onStartHover_Action_0(Vector2 p)
    {
        // Slot 0 means the first visible icon, not the first queued command, because
        // updateActionPanel packs the icons together.
        tipWindow.setTitle(getNameForCommand(0), tipWindowTitleColor);
        tipWindow.setDesc(getDescForCommand(0), tipWindowTextColor);
        tipWindow.resetParams();
        tipWindow.SetActive(true);
        setTapWindowPos(p + getPercOffset(-0.01f, 0.01f));
    }

    public void onStartHover_Action_1(Vector2 p)
    {
        tipWindow.setTitle(getNameForCommand(1), tipWindowTitleColor);
        tipWindow.setDesc(getDescForCommand(1), tipWindowTextColor);
        tipWindow.resetParams();
        tipWindow.SetActive(true);
        setTapWindowPos(p + getPercOffset(-0.01f, 0.01f));
    }

    public void onStartHover_Action_2(Vector2 p)
    {
        tipWindow.setTitle(getNameForCommand(2), tipWindowTitleColor);
        tipWindow.setDesc(getDescForCommand(2), tipWindowTextColor);
        tipWindow.resetParams();
        tipWindow.SetActive(true);
        setTapWindowPos(p + getPercOffset(-0.01f, 0.01f));
    }

    public void onStartHoverModifier_1(Vector2 p)
    {
        // Colors are pushed to the modifiers panel before it fills the tooltip for modifier slot
        // 0.
        modifiersPanel.setColors(tipWindowRedColor, tipWindowTitleColor, tipWindowTextColor);
        modifiersPanel.setToolTipModfier(0, tipWindow);
        tipWindow.SetActive(true);
        setTapWindowPos(p);
    }

    public void onUpdateHoverModifier_1()
    {
        // Called while hovering; when setToolTipModfier reports false for slot 0, the tooltip is
        // hidden instead of left stale.
        if (!modifiersPanel.setToolTipModfier(0, tipWindow))
        {
            tipWindow.SetActive(false);
        }
    }

    public void onStartHoverModifier_2(Vector2 p)
    {
        modifiersPanel.setColors(tipWindowRedColor, tipWindowTitleColor, tipWindowTextColor);
        modifiersPanel.setToolTipModfier(1, tipWindow);
        tipWindow.SetActive(true);
        setTapWindowPos(p);
    }

    public void onUpdateHoverModifier_2()
    {
        if (!modifiersPanel.setToolTipModfier(1, tipWindow))
        {
            tipWindow.SetActive(false);
        }
    }

    public void onStartHoverModifier_3(Vector2 p)
    {
        modifiersPanel.setColors(tipWindowRedColor, tipWindowTitleColor, tipWindowTextColor);
        modifiersPanel.setToolTipModfier(2, tipWindow);
        tipWindow.SetActive(true);
        setTapWindowPos(p);
    }

    public void onUpdateHoverModifier_3()
    {
        if (!modifiersPanel.setToolTipModfier(2, tipWindow))
        {
            tipWindow.SetActive(false);
        }
    }

    public void onStartHoverTrait(Vector2 p, int index)
    {
        // Both trait panels are asked, in this order, to write the same trait index into the
        // shared tooltip.
        traitsPanel.setTooltipForTrait(tipWindow, tipWindowRedColor, tipWindowTextColor, paramsChar, index);
        traitsPanel2.setTooltipForTrait(tipWindow, tipWindowRedColor, tipWindowTextColor, paramsChar, index);
        tipWindow.SetActive(true);
        setTapWindowPos(p + getPercOffset(-0.015f, 0.015f));
    }

    public void onStartHoverSkill(Vector2 p, int index)
    {
        // index must be valid for the skills array; the title comes from usedSkillName and the
        // body from getDescForSkill.
        string skillname = skills[index].usedSkillName.getText();
        tipWindow.setTitle(skillname, tipWindowTitleColor);
        tipWindow.setDesc(getDescForSkill(index), tipWindowTextColor);
        tipWindow.resetParams();
        tipWindow.SetActive(true);
        setTapWindowPos(p + getPercOffset(-0.015f, 0.015f));
    }

    public void onEndHover()
    {
        tipWindow.SetActive(false);
    }

    public void showPanel(bool openedAsSecondPanel = false)
    {
        SetActive(true);
        ChooseClosingButtonToDisplay(openedAsSecondPanel);
        // Sets the indicator images to match whichever view is currently active, the same way
        // showBasePanel and showSecondPanel2 do.
        if (basePanel.activeInHierarchy)
        {
            firstPanelActiveImage.enabled = false;
            secondPanelActiveImage.enabled = true;
        }
        else
        {
            firstPanelActiveImage.enabled = true;
            secondPanelActiveImage.enabled = false;
        }
        // When objectives are on, opening the panel marks SEE_SIM_DETAILS as reached.
        if (GlobalDataContainer.It.mainSettings.useObjectives) { GlobalDataContainer.It.actionsStatusListen.setAsReached(ActionTypes.SEE_SIM_DETAILS); }
    }

    private void ChooseClosingButtonToDisplay(bool openedAsSecondPanel)
    {
        // Exactly one close button is shown: the single-card one normally, the second-card one
        // when the panel opens as a second card.
        if (!openedAsSecondPanel)
        {
            _closeButtonSecondCard.gameObject.SetActive(false);
            _closeButtonSingleCard.gameObject.SetActive(true);
        }
        else
        {
            _closeButtonSecondCard.gameObject.SetActive(true);
            _closeButtonSingleCard.gameObject.SetActive(false);
        }
    }

    public void onCancelAction(int index)
    {
        // Indexes past the end of the command queue are ignored; otherwise tryCancelByMarks is
        // called with that index.
        if (character.stateController.commands.Count > index)
        {
            character.stateController.tryCancelByMarks(index);
        }
    }

    private void updateActionPanel()
    {
        // Clears all three icons, their recorded elements and both arrows first, so slots left
        // over from a longer queue disappear.
        for (int i = 0; i < 3; i++)
        {
            actions[i].enabled = false;
            lastElements[i] = null;
        }
        arrowsActions[0].enabled = false;
        arrowsActions[1].enabled = false;

        int min;
        // Only the first three queued commands are examined, even when some of them produce no
        // icon.
        min = Mathf.Clamp(character.stateController.commands.Count, 0, 3);
        int validCount = 0;
        for (int i = 0; i < min; i++)
        {
            PriorityCommand pc = character.stateController.commands[i];
            // validCount packs the icons together: for commands [BUILD, one with no task element,
            // DIG], slot 0 shows BUILD, slot 1 shows DIG, and only arrow 0 is enabled.
            if (setForCommandType(pc, validCount, ref lastElements[validCount]))
            {
                actions[validCount].enabled = true;
                if (validCount >= 1)
                {
                    // Arrow k sits between icons k and k+1, so it is enabled only once a second or
                    // third icon is placed.
                    arrowsActions[validCount - 1].enabled = true;
                }
                validCount++;
            }
        }
    }

    private string getDescForSkill(int id)
    {
        return skills[id].usedSkillTextLocalization.getText();
    }

    private string getNameForCommand(int id)
    {
        TaskByTypeImage.TaskByTypeElement te = lastElements[id];
        if (te != null)
        {
            return te.localizedName.getText();
        }
        // When no element was recorded for the slot, the fixed text "E" is returned.
        return "E";
    }

    private string getDescForCommand(int id)
    {
        TaskByTypeImage.TaskByTypeElement te = lastElements[id];
        if (te != null)
        {
            return te.localizedDesc.getText();
        }
        return "E";
    }

    private bool setForCommandType(PriorityCommand cmd, int id, ref TaskByTypeImage.TaskByTypeElement retElem)
    {
        // BUILD, DECONSTRUCT and DIG map directly to a task element; USE looks one up through the
        // construction being used; any other type gives no element.
        CommandType type = cmd.getCommandType();
        TaskByTypeImage.TaskByTypeElement te = null;
        if (type == CommandType.BUILD)
        {
            te = tasksByType.getByType(TaskByTypeImage.TaskByType.BUILD);
        }
        else if (type == CommandType.DECONSTRUCT)
        {
            te = tasksByType.getByType(TaskByTypeImage.TaskByType.DECONSTRUCT);
        }
        else if (type == CommandType.DIG)
        {
            te = tasksByType.getByType(TaskByTypeImage.TaskByType.DIG);
        }
        else if (type == CommandType.USE)
        {
            // A USE command is expected to be a GroupPriorityCommand whose second entry is a
            // Command_UsingConstruction; any other shape makes the casts throw
            // InvalidCastException.
            Command_UsingConstruction cuc = (Command_UsingConstruction)((GroupPriorityCommand)cmd).commandsList[1];
            te = tasksByType.getByType(cuc.construction.construct.constructionTaskType);
        }
        if (te != null)
        {
            // Only the first icon, the command being worked on, uses the on sprite; the queued
            // ones use the off sprite.
            if (id == 0)
            {
                actions[id].sprite = te.onSprite;
            }
            else
            {
                actions[id].sprite = te.offSprite;
            }
            retElem = te;
            return true;
        }
        // retElem is reset so that a failed slot never keeps the previous element.
        retElem = null;
        return false;
    }

    public void showBasePanel()
    {
        basePanel.SetActive(true);
        secondPanel2.SetActive(false);
        firstPanelActiveImage.enabled = false;
        secondPanelActiveImage.enabled = true;
    }

    public void showSecondPanel2()
    {
        basePanel.SetActive(false);
        secondPanel2.SetActive(true);
        firstPanelActiveImage.enabled = true;
        secondPanelActiveImage.enabled = false;
        // When objectives are on, opening the detailed view marks SEE_SIM_SPECIFICS as reached,
        // and the view is filled right away instead of waiting for the next FixedUpdate.
        if (GlobalDataContainer.It.mainSettings.useObjectives) { GlobalDataContainer.It.actionsStatusListen.setAsReached(ActionTypes.SEE_SIM_SPECIFICS); }
        UpdateSecondPanel2();
    }

    public void hidePanel()
    {
        var camera = GlobalDataContainer.It.camsMgr.getMainCamera();
        // Camera follow is cleared only when it targets this character's transform, so following
        // another character is left alone.
        if (camera != null && character != null && camera.cameraFollowTarget == character.transform)
        {
            camera.cameraFollowTarget = null;
        }
        SetActive(false);
    }

    private void FixedUpdate()
    {
        // With no character bound there is nothing to refresh; a character in limbo closes the
        // panel instead.
        if (character == null)
        {
            return;
        }
        if (character.IsInLimbo)
        {
            hidePanel();
            return;
        }
        updateActionPanel();
        UpdateModifiersPanel();
        // Need sliders refresh only while the base panel is in the hierarchy; otherwise the second
        // view is refreshed.
        if (basePanel.activeInHierarchy)
        {
            SetNeedPanels();
        }
        else
        {
            UpdateSecondPanel2();
        }
    }

    private void UpdateModifiersPanel()
    {
        var mods = character.modifiers.modifiers;
        modifiersPanel.character = character;
        modifiersPanel.setModifiers(mods);
    }

    private void SetNeedPanels()
    {
        // Each need writes to its own slider set; need types other than these four are ignored.
        foreach (CharacterNeedObject cno in character.needsControl.needs)
        {
            switch (cno.need.needType)
            {
                case CharacterNeedType.HUNGER:
                    setNeed(cno, hungerSliderContainer, hungerSliderSprite, hungerTextValue);
                    break;
                case CharacterNeedType.EVACUATION:
                    setNeed(cno, evacuationSliderContainer, evacuationSprite, evacuationTextValue);
                    break;
                case CharacterNeedType.THIRST:
                    setNeed(cno, thirstSliderContainer, thirstliderSprite, thirstTextValue);
                    break;
                case CharacterNeedType.TIREDNESS:
                    setNeed(cno, tirednessSliderContainer, tirednessSliderSprite, tirednessTextValue);
                    break;
            }
        }
    }

    public virtual void setCharData()
    {
        // Slots 0 to 2 hold name, age and the sex label; slot 3 is left untouched here and every
        // slot from index 4 is cleared.
        uiData[0].text = paramsChar.GetSimName();
        uiData[1].text = paramsChar.age.ToString();
        uiData[2].text = paramsChar.sex == CharacterParameters.Sex.WOMAN ? " Female " : " Male ";
        portraitImage.sprite = paramsChar.charPortrait;
        // Resets the portrait tint to opaque white so the sprite shows in its own colors.
        portraitImage.color = new Color(1, 1, 1);
        int baseCount = 4;
        SetNeedPanels();
        for (int i = baseCount; i < uiData.Length; i++)
        {
            uiData[i].text = "";
        }

        sanityPanel.character = character;

        /*Modifiers*/
        var mods = character.modifiers.modifiers;
        modifiersPanel.character = character;
        modifiersPanel.setModifiers(mods);

        // Every trait slot is deactivated first, and setTraitsFromCharacter then fills them from
        // that cleared state; traitsPanel2 is filled without this reset.
        if (traitsPanel != null)
        {
            foreach (GameObject g in traitsPanel.traitSlots)
            {
                g.SetActive(false);
            }
            traitsPanel.setTraitsFromCharacter(character);
        }

        if (traitsPanel2 != null)
        {
            traitsPanel2.setTraitsFromCharacter(character);
        }

        // These run after the character is bound to the sub-panels above; the second view is
        // filled here even if it is hidden.
        UpdatetSkilsValues();
        setNeedIconElements();
        setCharacterSin();
        UpdateSecondPanel2();
    }

    public void hideAllWithSelection()
    {
        GlobalDataContainer.It.MapInteractionController.selectionAction.onActionEnd();
    }

    private void UpdatetSkilsValues()
    {
        CharacterModifiers.CharacterSkills skills = character.modifiers.Skills;
        int baseConstruct = skills.findSkillOfType(CharacterSkill.SkillType.CONSTRUCTING).SkillLevel;
        // The multiplier result is truncated: base 2 with multiplier 1.4 gives 2 (base color),
        // with 1.5 gives 3 (buff color), and with 0.5 gives 1 (nerf color).
        int finalConstruct = (int)(baseConstruct * character.WorkPointConstructingMultiplier);
        UpdateValueTextFiled(constructingSkillValue, baseConstruct, finalConstruct);
        int baseDigging = skills.findSkillOfType(CharacterSkill.SkillType.DIGGING).SkillLevel;
        int finalDigging = (int)(baseDigging * character.WorkPointDiggingMultiplier);
        UpdateValueTextFiled(diggingSkillValue, baseDigging, finalDigging);
        // Bartending and cooking are shown as raw levels, with no multiplier and no color change.
        barteningSkillValue.text = skills.findSkillOfType(CharacterSkill.SkillType.BARTENING).SkillLevel.ToString();
        cookingSkillValue.text = skills.findSkillOfType(CharacterSkill.SkillType.COOKING).SkillLevel.ToString();
    }

    public void ToggleSecondPanel2Prio(int index)
    {
        // Maps the toggle index to the same row order used by UpdateSecondPanel2: 0 cooking, 1
        // constructing, 2 digging, 3 bartending; any other index throws.
        CharacterSkill.SkillType[] st = new CharacterSkill.SkillType[] { CharacterSkill.SkillType.COOKING, CharacterSkill.SkillType.CONSTRUCTING, CharacterSkill.SkillType.DIGGING, CharacterSkill.SkillType.BARTENING };
        // usedSkills is indexed by the skill type's integer value, so its order must follow the
        // SkillType enum.
        CharacterUsedSkill s = character.modifiers.Skills.usedSkills[(int)st[index]];
        s.Prio = !s.Prio;
        UpdateSecondPanel2();
    }

    private void UpdateSecondPanel2()
    {
        CharacterModifiers.CharacterSkills skills = character.modifiers.Skills;
        // Each skill gets a fixed row; the multiplier argument is passed per skill (1 for cooking
        // and bartending).
        UpdateSecondPanel2Skill(0, skills.findSkillOfType(CharacterSkill.SkillType.COOKING), 1f);
        UpdateSecondPanel2Skill(1, skills.findSkillOfType(CharacterSkill.SkillType.CONSTRUCTING), character.WorkPointConstructingMultiplier);
        UpdateSecondPanel2Skill(2, skills.findSkillOfType(CharacterSkill.SkillType.DIGGING), character.WorkPointDiggingMultiplier);
        UpdateSecondPanel2Skill(3, skills.findSkillOfType(CharacterSkill.SkillType.BARTENING), 1f);
        // Labels are reread on every refresh, so the current text from each localized object is
        // shown.
        secondPanelSkillsLabel.text = SkillsText.getText();
        secondPanelTraitsLabel.text = TraitsText.getText();
        for (int i = 0; i < secondPanelPrioLabels.Length; i++)
        {
            secondPanelPrioLabels[i].text = PrioText.getText();
        }
        for (int i = 0; i < secondPanelPrioLowLabels.Length; i++)
        {
            secondPanelPrioLowLabels[i].text = PrioLowText.getText();
        }
        for (int i = 0; i < secondPanelPrioHighLabels.Length; i++)
        {
            secondPanelPrioHighLabels[i].text = PrioHighText.getText();
        }
    }

    private List<CharacterModifier> _skillMods = new List<CharacterModifier>();

    private void UpdateSecondPanel2Skill(int index, CharacterUsedSkill skill, float charMultiplier)
    {
        // Each row owns three consecutive slots in secondPanelSkillMods and secondPanelSkillBars,
        // starting at index*3; row 2 uses slots 6, 7 and 8.
        for (int i = index*3; i < index*3 + 3; i++)
        {
            secondPanelSkillMods[i].gameObject.SetActive(false);
        }

        List<CharacterModifiers.CharacterModifierContainer> charModifiers = character.modifiers.modifiers;
        // Shared scratch list, cleared and refilled for each row, holding the character's
        // modifiers that are valid for this skill's type.
        _skillMods.Clear();
        for (int i = 0; i < charModifiers.Count; i++)
        {
            if (charModifiers[i].m.IsValidForSkill(skill.Skill.type))
            {
                _skillMods.Add(charModifiers[i].m);
            }
        }
        // At most three modifier icons are shown per row; any extra modifiers are not shown.
        int min = Mathf.Min(_skillMods.Count, 3);
        for (int i = 0; i < min; i++)
        {
            secondPanelSkillMods[index * 3 + i].gameObject.SetActive(true);
            secondPanelSkillMods[index * 3 + i].sprite = _skillMods[i].modifierImage;
        }

        // Filled bars use the full sprite when no modifier affects the skill and the green sprite
        // when at least one does.
        Sprite goodSprite = _skillMods.Count == 0 ? secondPanelSkillBarFull : secondPanelSkillBarGreen;

        // Exactly one of the low or high priority markers is active, following skill.Prio.
        secondPanelPrioLow[index].SetActive(!skill.Prio);
        secondPanelPrioHigh[index].SetActive(skill.Prio);
        secondPanelSkillNames[index].text = skill.Skill.usedSkillName.getText();
        Image b0 = secondPanelSkillBars[index*3];
        Image b1 = secondPanelSkillBars[index*3 + 1];
        Image b2 = secondPanelSkillBars[index*3 + 2];
        // One bar is filled per level reached; level 2 fills bars 0 and 1 and leaves bar 2 empty.
        b0.sprite = skill.SkillLevel >= 1 ? goodSprite : secondPanelSkillBarEmpty;
        b1.sprite = skill.SkillLevel >= 2 ? goodSprite : secondPanelSkillBarEmpty;
        b2.sprite = skill.SkillLevel >= 3 ? goodSprite : secondPanelSkillBarEmpty;

        Sprite b = secondPanelSkillBarEmpty;

        // The next bar shows progress in quarters: normalized progress of 0.6 gives sprite B, 0.8
        // gives C, and below 0.25, or no progress at all, leaves it empty.
        if (skill.Progress > 0)
        {
            float p = skill.GetProgressNormalized();
            if (p >= 0.75f)
            {
                b = secondPanelSkillBarC;
            }
            else if (p >= 0.5f)
            {
                b = secondPanelSkillBarB;
            }
            else if (p >= 0.25f)
            {
                b = secondPanelSkillBarA;
            }
        }
        // At level 3 all bars are already filled, so there is no partial bar to draw; at level 1
        // with progress 0.6 the bars read filled, B, empty.
        if (skill.SkillLevel < 3)
        {
            secondPanelSkillBars[index * 3 + skill.SkillLevel].sprite = b;
        }
    }

    /// <summary>
    /// Shows the final value and colors it by comparison with the base: equal gives the base color,
    /// lower gives the nerf color, higher gives the buff color.
    /// </summary>
    private void UpdateValueTextFiled(TextMeshProUGUI text, int baseConstruct, int finalConstruct)
    {
        text.text = finalConstruct.ToString();
        if (baseConstruct == finalConstruct)
        {
            text.color = skillBaseTextColor;
            return;
        }
        if (baseConstruct > finalConstruct)
        {
            text.color = skillNerfTextColor;
            return;
        }
        text.color = skillBuffTextColor;
    }

    private void setNeedIconElements()
    {
        // Every need icon is re-initialized with the current character.
        for (int i = 0; i < needIconElements.Length; i++)
        {
            needIconElements[i].init(character);
        }
    }

    public void setNeed(CharacterNeedObject need, NeedSection sliderContainer, Image sprite, TextMeshProUGUI value)
    {
        float currentValue = need.currentNeedValue;
        int maxValue = need.need.maxValue;

        sprite.gameObject.SetActive(true);

        RectTransform cRectTransform = (RectTransform)sliderContainer.transform;

        // currentValue is a float, so this is a fractional ratio; 37.8 of 100 gives 0.378.
        float s = currentValue / maxValue;
        // The label truncates the current value and ignores the reversed flag: 37.8 of 100 reads
        // "37/100".
        value.text = ((int)currentValue).ToString() + "/" + maxValue;
        // Reversed sections flip the ratio, so 0.378 becomes 0.622 for both the marker position
        // and the status image.
        if (sliderContainer.reversed)
        {
            s = 1 - s;
        }

        float panelSize = cRectTransform.rect.width;
        Vector3 p = sprite.transform.localPosition;
        // The marker's local x runs from 0 at ratio 0 to the container's full width at ratio 1.
        p.x = panelSize * s;
        sprite.transform.localPosition = p;
        int statCount = statusImages.Length;
        // The status image index falls as the ratio rises: with 4 images, ratio 0.378 gives
        // 0.622*4 = 2.488, so index 2; ratio 0 gives 4, clamped to 3.
        float realIndex = Mathf.Clamp((1 - s) * statCount, 0, statCount - 1);
        sprite.sprite = statusImages[(int)realIndex];
    }
}
