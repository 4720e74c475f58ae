/*
 * Drives a construction-panel card for hell progression with two switchable views: paged tasks and
 * paged perks. It also holds an end-goal overlay and a level-up popup. SetParams opens the card on
 * the first task page. The tab methods, page buttons and mouse-wheel handler all lead to
 * TasksRefreshPage or PerksRefreshPage, which redraw up to six task slots or three perk slots from
 * the current page index. Update redraws the header counters from the global progress controller
 * once per whole second of game time. The level-up section picks stars, texts and animation clips
 * by index from currentLvl, which it derives from total talents.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class HellProgressCard2 : BaseConstructionPanel
{
    [Header("LEVEL_UP")]
    private ConstructionObject constructionObj;
    public ContentSizeFitter csf;
    public ContentSizeFitter csf2;
    public GameObject levelUpObject;
    public Image[] levelUpStars;
    public Sprite[] levelUpStarsSprites;
    public TextMeshProUGUI levelUpText;
    public TextMeshProUGUI levelUpHeader;
    public ObjectLocalizedText levelUpDescriptionDocLoc;
    public ObjectLocalizedText levelUpHeaderDocLoc;
    public AnimationClip[] levelUpAnimations;
    public Animator levelUpAnimator;
    /// <summary>
    /// Level shown by the popup; Start seeds it from HellLevel, and UpdateAndDisplayLevelUpWindow
    /// recomputes it from talents, capped at 10.
    /// </summary>
    public int currentLvl;

    [Header("TOP")]
    [SerializeField] private TextMeshProUGUI _HellLevelLabel;
    [SerializeField] private TextMeshProUGUI _AvailableTalentsLabel;
    [SerializeField] private TextMeshProUGUI _MaxSinnersLabel;
    [SerializeField] private TextMeshProUGUI _EndGoalLabel;
    [SerializeField] private TextMeshProUGUI _XPLabel;
    [SerializeField] private GameObject _ViewTasks;
    [SerializeField] private GameObject _ViewPerks;
    [SerializeField] private GameObject _ViewEndGoal;
    [SerializeField] private Image[] _Stars;
    [SerializeField] private Sprite[] _StarSprites;
    [SerializeField] private Sprite _StarSpriteFull;

    [Header("CardButtons")]
    [SerializeField] private Image _TasksTopButton;
    [SerializeField] private Sprite _TaskTopButtonActive;
    [SerializeField] private Sprite _TaskTopButtonInactive;
    [SerializeField] private Image _PerksTopButton;
    [SerializeField] private Sprite _PerksTopButtonActive;
    [SerializeField] private Sprite _PerksTopButtonInactive;

    [Header("Perks")]
    [SerializeField] private HellProgressCard_PerkItem[] _PerksItems;
    [SerializeField] private TextMeshProUGUI _PerksPageLabel;
    [SerializeField] private Button _PerksNextPageButton;
    [SerializeField] private Button _PerksPrevPageButton;
    [SerializeField] private Button[] _PerksLeftButtons;
    [SerializeField] private Sprite[] _PerksLeftButtonsRegularSprites;
    [SerializeField] private Sprite[] _PerksLeftButtonsActiveSprites;

    /// <summary>
    /// Zero-based perk page; page p covers entries 3p to 3p+2 of _PerksOrder.
    /// </summary>
    private int _PerksPage;

    [Header("Tasks")]
    [SerializeField] private HellProgressCard_TaskItem[] _TasksItems;
    [SerializeField] private TextMeshProUGUI _TasksPageLabel;
    [SerializeField] private Button _TasksNextPageButton;
    [SerializeField] private Button _TasksPrevPageButton;
    [SerializeField] private Button[] _TasksLeftButtons;
    [SerializeField] private Sprite[] _TasksLeftButtonsRegularSprites;
    [SerializeField] private Sprite[] _TasksLeftButtonsActiveSprites;

    [Header("Tasks info")]
    [SerializeField] private GameObject _TaskInfo;
    [SerializeField] private GameObject[] _TaskInfoLabels;
    /// <summary>
    /// Indexed by task page; each value picks the entry of _TaskInfoLabels that TasksRefreshPage
    /// shows, so it needs at least as many entries as _TasksPerPage.
    /// </summary>
    [SerializeField] private int[] _TaskInfoTypePerPage;

    [Header("EndGoal")]
    [SerializeField] private GameObject _EndGoalView;
    [SerializeField] private GameObject _EndGoalViewToDisable;
    [SerializeField] private TextMeshProUGUI _EndGoalText;
    [SerializeField] private Image _EndGoalBg;
    [SerializeField] private Sprite[] _EndGoalBackgrounds;
    [SerializeField] private Button _EndGoalButton;
    [SerializeField] private GameObject _EndGoalPadlock;
    [SerializeField] private Sprite _EndGoalButtonActive;
    [SerializeField] private Sprite _EndGoalButtonInactive;
    [SerializeField] private Sprite _EndGoalDisabledButtonActive;
    [SerializeField] private Sprite _EndGoalDisabledButtonInactive;

    /// <summary>
    /// Zero-based index into _TasksPerPage; the page buttons hide at both ends, but TasksSetPage
    /// stores whatever value it is given.
    /// </summary>
    private int _TasksPage;
    [SerializeField]private HellProgressTaskPage[] _TasksPerPage;

    public ObjectLocalizedText[] EndGoalsTexts;
    public ObjectLocalizedText EndGoalsDone;
    public ObjectLocalizedText EndGoalsLocked;

    private List<GameObject> _SpawnedItems;
    /// <summary>
    /// Counts down every frame in Update; the wheel handler acts only while it is below zero and
    /// then sets it to 0.3 s, allowing at most one page turn per 0.3 s.
    /// </summary>
    private float scrollLockTime;
    /// <summary>
    /// Whole second of Time.time at which the header was last redrawn.
    /// </summary>
    private int _LastUpdate;
    /// <summary>
    /// Display order of perks: an entry's position divided by 3 gives its page, and the remainder
    /// gives its slot. The 42 entries make 14 pages, numbered 0 to 13.
    /// </summary>
    private HellProgressPerkName[] _PerksOrder =
    {
        HellProgressPerkName.WhyWasteAllThisBlood,
        HellProgressPerkName.MoreBlood,
        HellProgressPerkName.Dysentry,
        HellProgressPerkName.CripplingDevices,
        HellProgressPerkName.ImGladImNotThatGuy,
        HellProgressPerkName.BloodyClimb,
        HellProgressPerkName.SleepCramps,
        HellProgressPerkName.BloodCrypt,
        HellProgressPerkName.BigMomma,
        HellProgressPerkName.SharedPain,
        HellProgressPerkName.UsedToTheFire,
        HellProgressPerkName.HellsKitchen,
        HellProgressPerkName.OnFire,
        HellProgressPerkName.MeltingIce,
        HellProgressPerkName.ProperHydration,
        HellProgressPerkName.FireEverywhere,
        HellProgressPerkName.Firewalking,
        HellProgressPerkName.Volcano,
        HellProgressPerkName.GrowingCold,
        HellProgressPerkName.AccumulatedExcess,
        HellProgressPerkName.WarmMeal,
        HellProgressPerkName.PersistingChill,
        HellProgressPerkName.PolarOpposite,
        HellProgressPerkName.ColdPlace,
        HellProgressPerkName.DeepFreeze,
        HellProgressPerkName.ExpandingCold,
        HellProgressPerkName.Snowman,
        HellProgressPerkName.Energize,
        HellProgressPerkName.Overload,
        HellProgressPerkName.ElectricalInfusion,
        HellProgressPerkName.TheyThinkTheyCanEscape,
        HellProgressPerkName.BuriedAlive,
        HellProgressPerkName.TheVoid,
        HellProgressPerkName.SpikedTools,
        HellProgressPerkName.EfficientResearch,
        HellProgressPerkName.ImprovedInfrastructure,
        HellProgressPerkName.ImpMaid,
        HellProgressPerkName.ImpMistress,
        HellProgressPerkName.ImpHRAssistant,
        HellProgressPerkName.Meditation,
        HellProgressPerkName.RecyclingSinners,
        HellProgressPerkName.LegendaryStamina
    };

    /// <summary>
    /// Serialized list of the tasks for one page; TasksRefreshPage shows only the first six.
    /// </summary>
    [Serializable]
    public class HellProgressTaskPage
    {
         public HellProgressTask[] Tasks;
    }

    private void Awake()
    {
        // The card starts inactive and appears only when something activates it.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Without a loaded progress config the panel hides and stores nothing; otherwise it records
    /// the building, opens on task page 0 and fills the header at once instead of waiting for the
    /// next whole second.
    /// </summary>
    public override void SetParams(SpriteConstruction buildingData, ResourcesData resources, ConstructionObject obj = null)
    {
        if (GlobalDataContainer.It.hellProgressController.Config == null)
        {
            hidePanel();
            return;
        }
        
        selectedBuilding = obj;
        constructionObj = obj;
        this.buildingData = buildingData;
        ShowTasks();
        UpdateHeaderTexts();
    }

    /// <summary>
    /// Does nothing; UpdateHeaderTexts fills the card's texts from the progress controller.
    /// </summary>
    protected override void updateTextsFromSelectedBuilding() { }

    /// <summary>
    /// Hides only the visual object, leaving this component's own GameObject active state
    /// unchanged.
    /// </summary>
    public override void hidePanel()
    {
        visual.SetActive(false);
    }

    /// <summary>
    /// Switches to the tasks tab, resets to page 0 and closes the end-goal overlay.
    /// </summary>
    public void ShowTasks()
    {
        _ViewTasks.SetActive(true);
        _ViewPerks.SetActive(false);
        _ViewEndGoal.SetActive(false);
        UpdateCardTop(0);

        _TasksPage = 0;
        TasksRefreshPage();
        
        HideEndGoal();
        // HideEndGoal does not re-show what ShowEndGoal hid, so the task content and the info box
        // are re-enabled here.
        _EndGoalViewToDisable.SetActive(true);
        _TaskInfo.SetActive(true);
    }

    /// <summary>
    /// Switches to the perks tab at page 0; the task-side objects that the end-goal overlay hides
    /// are left as they are.
    /// </summary>
    public void ShowPerks()
    {
        _ViewTasks.SetActive(false);
        _ViewPerks.SetActive(true);
        _ViewEndGoal.SetActive(false);
        UpdateCardTop(1);

        _PerksPage = 0;
        PerksRefreshPage();
        
        HideEndGoal();
    }

    /// <summary>
    /// Integer truncation throttles the header redraw: at 4.1 s and 4.9 s the time is 4 both times,
    /// so one redraw; 5.0 s triggers the next.
    /// </summary>
    private void Update()
    {
        scrollLockTime -= Time.deltaTime;

        int time = (int)Time.time;

        if (time != _LastUpdate)
        {
            _LastUpdate = time;

            UpdateHeaderTexts();
        }

    }

    /// <summary>
    /// 0 marks the tasks tab active and 1 the perks tab; any other value shows both as inactive.
    /// </summary>
    private void UpdateCardTop(int activeCard)
    {
        _TasksTopButton.sprite = activeCard == 0 ? _TaskTopButtonActive : _TaskTopButtonInactive;
        _PerksTopButton.sprite = activeCard == 1 ? _PerksTopButtonActive : _PerksTopButtonInactive;
    }

    /// <summary>
    /// XP is ten per total talent, so 7 talents shows 70 XP.
    /// </summary>
    private void UpdateHeaderTexts()
    {
        HellProgressController hpc = GlobalDataContainer.It.hellProgressController;

        _AvailableTalentsLabel.text = hpc.AvailableTalents.ToString();
        _MaxSinnersLabel.text = hpc.MaxSinners.ToString();
        _XPLabel.text = (hpc.TotalTalents * 10).ToString() + " XP";
        int nextLevel = hpc.HellLevel + 1;
        
        // Stars below nextLevel are full, the star at index nextLevel shows progress as
        // TotalTalents % 3, and later stars are empty. Example: HellLevel 2 and 7 talents give
        // nextLevel 3, so stars 0–2 are full, star 3 uses _StarSprites[1] and the rest use
        // _StarSprites[0].
        for (int a = 0; a < _Stars.Length; a++)
        {
            Sprite sprite = _StarSprites[0];

            if (nextLevel > a)
                sprite = _StarSpriteFull;
            else if (nextLevel < a) sprite = _StarSprites[0];
            else
            {
                sprite = _StarSprites[hpc.TotalTalents % 3];
            }

            _Stars[a].sprite = sprite;
        }

    }

    #region LEVEL_UP
    /// <summary>
    /// Hides the popup and seeds currentLvl from HellLevel; stars are pre-filled only for levels
    /// above 1.
    /// </summary>
    void Start()
    {
        levelUpObject.SetActive(false);
        currentLvl = GlobalDataContainer.It.hellProgressController.HellLevel;
        if (currentLvl > 1)
        {
            InitLevelUpWindow();
        }
    }

    void InitLevelUpWindow()
    {
        // The loop runs through currentLvl inclusive, so it marks currentLvl + 1 stars and
        // levelUpStars needs at least that many entries.
        for (int i = 0; i <= currentLvl; ++i)
        {
            levelUpStars[i].sprite = levelUpStarsSprites[1];
        }
    }

    /// <summary>
    /// Picks the closing clip by currentLvl: index 2·currentLvl up to level 9, and 2·(currentLvl−1)
    /// at level 10, which is index 18.
    /// </summary>
    public void CloseLevelUpWindow()
    {
        if (currentLvl <= 9)
            levelUpAnimator.Play(levelUpAnimations[2 * currentLvl].name);
        else
            levelUpAnimator.Play(levelUpAnimations[2 * (currentLvl - 1)].name);
        // IClose is invoked by its name as a string, so renaming that method stops the popup from
        // deactivating; the delay is the length of clip 2·(currentLvl−1).
        Invoke("IClose", levelUpAnimations[2 * (currentLvl - 1)].length);
    }

    void IClose()
    {
        levelUpObject.SetActive(false);
    }

    /// <summary>
    /// Level is TotalTalents / 3 + 1, capped at 10: 0–2 talents give level 1, 7 give level 3, and
    /// 27 or more give level 10.
    /// </summary>
    public void UpdateAndDisplayLevelUpWindow()
    {
        currentLvl = GlobalDataContainer.It.hellProgressController.TotalTalents / 3 + 1;
        if (currentLvl > 10)
        {
            currentLvl = 10;
        }

        // Levels 1–9 fill the first currentLvl stars and format the level into the description;
        // level 10 fills all ten stars and formats the literal "10".
        if (currentLvl <= 9)
        {
            for (int i = 0; i < currentLvl; ++i)
            {
                levelUpStars[i].sprite = levelUpStarsSprites[1];
            }

            var textDisplayed = levelUpDescriptionDocLoc.getText();
            levelUpText.text = string.Format(textDisplayed, currentLvl);
            textDisplayed = levelUpHeaderDocLoc.getText();
            levelUpHeader.text = string.Format(textDisplayed);
            levelUpObject.SetActive(true);
            // The opening clip is 2·level−1, so level 3 plays index 5; the level-10 branch plays
            // index 19, so levelUpAnimations needs at least 20 clips.
            levelUpAnimator.Play(levelUpAnimations[2 * currentLvl - 1].name);
        }
        else
        {

            for (int i = 0; i <= 9; ++i)
            {
                levelUpStars[i].sprite = levelUpStarsSprites[1];
            }

            var textDisplayed = levelUpDescriptionDocLoc.getText();
            levelUpText.text = string.Format(textDisplayed, "10");
            levelUpObject.SetActive(true);
            levelUpAnimator.Play(levelUpAnimations[2 * currentLvl - 1].name);
        }
    }
    #endregion

    /// <summary>
    /// Subscribes the wheel handler while the card is enabled, and OnDisable removes it. After a
    /// forced canvas layout pass, both size fitters are set to preferred width and unconstrained
    /// height.
    /// </summary>
    private void OnEnable()
    {
        GlobalDataContainer.It.inputSystem.Input.UI.ScrollWheel.performed += OnScrollWheel;

        Canvas.ForceUpdateCanvases();
        csf.verticalFit = ContentSizeFitter.FitMode.Unconstrained;
        csf.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
        
        csf2.verticalFit = ContentSizeFitter.FitMode.Unconstrained;
        csf2.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
        
    }

    void OnDisable()
    {
        // Skips unsubscribing when the global container or its input wrapper is null.
        if (GlobalDataContainer.It != null && GlobalDataContainer.It.inputSystem.Input != null)
        {
            GlobalDataContainer.It.inputSystem.Input.UI.ScrollWheel.performed -= OnScrollWheel;
        }
    }

    /// <summary>
    /// Wheel up pages back; wheel down, or a zero delta, pages forward in whichever view is active.
    /// Turning pages by invoking the button's onClick reuses its handler, and a hidden or
    /// non-interactable button means no move. The lock resets even when nothing moved.
    /// </summary>
    private void OnScrollWheel(InputAction.CallbackContext ctx)
    {
        if (scrollLockTime < 0f)
        {
            if (ctx.ReadValue<Vector2>().y > 0f)
            {
                if (_ViewPerks.activeInHierarchy)
                {
                    if (_PerksPrevPageButton.isActiveAndEnabled && _PerksPrevPageButton.interactable)
                        _PerksPrevPageButton.onClick?.Invoke();
                }
                else if (_ViewTasks.activeInHierarchy)
                {
                    if (_TasksPrevPageButton.isActiveAndEnabled && _TasksPrevPageButton.interactable)
                        _TasksPrevPageButton.onClick?.Invoke();
                }
            }
            else
            {
                if (_ViewPerks.activeInHierarchy)
                {
                    if (_PerksNextPageButton.isActiveAndEnabled && _PerksNextPageButton.interactable)
                        _PerksNextPageButton.onClick?.Invoke();
                }
                else if (_ViewTasks.activeInHierarchy)
                {
                    if (_TasksNextPageButton.isActiveAndEnabled && _TasksNextPageButton.interactable)
                        _TasksNextPageButton.onClick?.Invoke();
                }
            }
            scrollLockTime = .3f;
        }
    }

    /// <summary>
    /// Every task page change also closes the end-goal overlay and restores the task content and
    /// info box.
    /// </summary>
    public void TasksNextPage()
    {
        _TasksPage++;
        TasksRefreshPage();

        _EndGoalViewToDisable.SetActive(true);
        _TaskInfo.SetActive(true);
        HideEndGoal();
    }

    public void TasksPrevPage()
    {
        _TasksPage--;
        TasksRefreshPage();

        _EndGoalViewToDisable.SetActive(true);
        _TaskInfo.SetActive(true);
        HideEndGoal();
    }

    public void TasksSetPage(int value)
    {
        _TasksPage = value;
        TasksRefreshPage();
        
        _EndGoalViewToDisable.SetActive(true);
        _TaskInfo.SetActive(true);
        HideEndGoal();
    }

    /// <summary>
    /// _TasksPage must lie within _TasksPerPage, or the page lookup throws. Slots past the page's
    /// length, or holding null, are hidden, so _TasksItems needs six entries.
    /// </summary>
    public void TasksRefreshPage()
    {
        _TasksPageLabel.text = (_TasksPage + 1).ToString();

        HellProgressTask[] page;

        page = _TasksPerPage[_TasksPage].Tasks;

        for (int a = 0; a < 6; a++)
        {
            HellProgressTask t = a >= page.Length ? null : page[a];


            if (t == null)
            {
                _TasksItems[a].gameObject.SetActive(false);
                continue;
            }

            _TasksItems[a].gameObject.SetActive(true);
            _TasksItems[a].Init(t);
        }

        // Next shows only while a later page exists, and Prev only after page 0.
        _TasksNextPageButton.gameObject.SetActive(_TasksPage < _TasksPerPage.Length - 1);
        _TasksPrevPageButton.gameObject.SetActive(_TasksPage > 0);

        for (int a = 0; a < _TasksLeftButtons.Length; a++)
        {
            _TasksLeftButtons[a].image.sprite = _TasksLeftButtonsRegularSprites[a];
        }

        // Side-tab highlight: pages 0–2 use tab 0, page 3 tab 1, page 4 tab 2, and page 5 or later
        // tab 3; every tab was first reset to its regular sprite.
        int activeIndex = 0;

        if (_TasksPage == 3)
        {
            activeIndex = 1;
        }
        else if (_TasksPage == 4)
        {
            activeIndex = 2;
        }
        else if (_TasksPage >= 5)
        {
            activeIndex = 3;
        }

        _TasksLeftButtons[activeIndex].image.sprite = _TasksLeftButtonsActiveSprites[activeIndex];


        _TaskInfo.SetActive(true);

        for (int a = 0; a < _TaskInfoLabels.Length; a++)
        {
            _TaskInfoLabels[a].SetActive(false);
        }

        // Shows the single info label chosen for this page; for example, _TaskInfoTypePerPage[2] =
        // 1 shows _TaskInfoLabels[1] on page 2.
        _TaskInfoLabels[_TaskInfoTypePerPage[_TasksPage]].SetActive(true);
    }

    public void PerksNextPage()
    {
        _PerksPage++;
        PerksRefreshPage();
    }

    public void PerksPrevPage()
    {
        _PerksPage--;
        PerksRefreshPage();
    }

    public void PerksSetPage(int value)
    {
        _PerksPage = value;
        PerksRefreshPage();
    }

    /// <summary>
    /// Slot a − startIndex shows _PerksOrder[a]; a slot hides past the end of the list or when
    /// config.GetPerk returns null. Page 13 shows entries 39–41, and Next hides there because
    /// (13+1)·3 = 42 is not below 42.
    /// </summary>
    public void PerksRefreshPage()
    {
        _PerksPageLabel.text = (_PerksPage + 1).ToString();

        HellProgressConfig config = GlobalDataContainer.It.hellProgressController.Config;

        int startIndex = _PerksPage * 3;

        for (int a = startIndex; a < startIndex + 3; a++)
        {

            HellProgressPerk p = a >= _PerksOrder.Length ? null : config.GetPerk((int)_PerksOrder[a]);

            if (p == null)
            {
                _PerksItems[a - startIndex].gameObject.SetActive(false);
                continue;
            }

            _PerksItems[a - startIndex].gameObject.SetActive(true);
            _PerksItems[a - startIndex].Init(p);
        }

        _PerksNextPageButton.gameObject.SetActive((_PerksPage + 1) * 3 < _PerksOrder.Length);
        _PerksPrevPageButton.gameObject.SetActive(_PerksPage > 0);

        for (int a = 0; a < _PerksLeftButtons.Length; a++)
        {
            _PerksLeftButtons[a].image.sprite = _PerksLeftButtonsRegularSprites[a];
        }

        // Side-tab highlight: pages 0–2 use tab 0, 3–5 tab 1, 6–8 tab 2, 9 tab 3, 10 tab 4, and 11
        // or later tab 5.
        int activeIndex = 0;

        if (_PerksPage >= 11)
        {
            activeIndex = 5;
        }
        else if (_PerksPage == 10)
        {
            activeIndex = 4;
        }
        else if (_PerksPage == 9)
        {
            activeIndex = 3;
        }
        else if (_PerksPage >= 6)
        {
            activeIndex = 2;
        }
        else if (_PerksPage >= 3)
        {
            activeIndex = 1;
        }


        _PerksLeftButtons[activeIndex].image.sprite = _PerksLeftButtonsActiveSprites[activeIndex];
    }

    /// <summary>
    /// Overlays the end-goal view on the task content. The goal counts as disabled when it is
    /// neither done nor active, which shows the padlock and the disabled-button art.
    /// </summary>
    public void ShowEndGoal()
    {
        _EndGoalView.SetActive(true);
        _EndGoalViewToDisable.SetActive(false);
        _TaskInfo.SetActive(false);

        HellProgressController hpc = GlobalDataContainer.It.hellProgressController;

        bool disabled = !hpc.EndGoalDone && !hpc.EndGoalActive;

        _EndGoalButton.image.sprite = disabled ? _EndGoalDisabledButtonActive : _EndGoalButtonActive;
        _EndGoalPadlock.SetActive(disabled);

        // Background index is 2 when done, 1 when active and 0 when locked; goal texts are indexed
        // by the numeric EndGoalType, so EndGoalsTexts must cover every value used.
        Sprite bg = _EndGoalBackgrounds[0];
        string t = string.Empty;

        if (hpc.EndGoalDone)
        {
            bg = _EndGoalBackgrounds[2];

            // A completed None goal shows only the first goal text, without the "done" prefix.
            if (hpc.EndGoalType == HellProgressEndGoalType.None)
            {
                t = EndGoalsTexts[0].getText();
            }
            else
            {
                t = EndGoalsDone.getText() + Environment.NewLine + EndGoalsTexts[(int)hpc.EndGoalType].getText();
            }
        }
        else if (hpc.EndGoalActive)
        {
            bg = _EndGoalBackgrounds[1];
            t = EndGoalsTexts[(int)hpc.EndGoalType].getText();
        }
        else
        {
            bg = _EndGoalBackgrounds[0];
            t = EndGoalsLocked.getText();
        }

        _EndGoalText.text = t;
        _EndGoalBg.sprite = bg;
    }

    /// <summary>
    /// Closes the overlay and resyncs the button and padlock with the controller, using the
    /// inactive sprite variants; the task methods restore the task content themselves.
    /// </summary>
    public void HideEndGoal()
    {
        _EndGoalView.SetActive(false);

        HellProgressController hpc = GlobalDataContainer.It.hellProgressController;

        bool disabled = !hpc.EndGoalDone && !hpc.EndGoalActive;

        _EndGoalButton.image.sprite = disabled ? _EndGoalDisabledButtonInactive : _EndGoalButtonInactive;

        _EndGoalPadlock.SetActive(disabled);
    }
}
