/*
 * Shows the legends from the character data as pages of card slots, lets the player summon one
 * through a slot's buy button, and blocks further summons with a countdown screen. Each time the
 * panel is enabled it rebuilds the list of all legends and the list of those already spawned. The
 * slots read back from the panel whether a legend is spawned, how many count toward the limit of
 * five, and whether the building is constructed. TryBuyLegend spends the cost the slot last
 * computed, adds the character and restarts the countdown. From then on, each frame, onUpdate
 * shows or hides the blocker screen from the time left.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
/// <summary>
/// Manages UI and logic for panel with cards that have Legend Modifier
/// </summary>
public class LegendSummonCardPanel : BaseConstructionPanel
{
    private bool _constructionReady = false;
    public bool constructionReady
    {
        set
        {
            // The value is pushed to every slot only when it changes, so calling this every frame
            // from onUpdate costs nothing while the state holds. Because of this, Awake has to
            // hand the starting value to the slots itself.
            if (_constructionReady != value)
            {
                _constructionReady = value;
                for (int j = 0; j < CardSlots.Length; j++)
                {
                    CardSlots[j].ConstructionReady = value;
                }
            }
        }
    }
    [SerializeField]
    public int eveCorrection;
    [Header("START")]
    public ContentSizeFitter csf;
    public ContentSizeFitter csf2;

    public LegendSummonCardSlot[] CardSlots;
    public int currentPage = 0;
    [SerializeField]
    private Button previousPageButton;
    [SerializeField]
    private Button nextPageButton;
    [SerializeField]
    private Image previousPageButtonImage;
    [SerializeField]
    private Image nextPageButtonImage;
    [SerializeField]
    private Sprite previousPageOn;
    [SerializeField]
    private Sprite previousPageOff;
    [SerializeField]
    private Sprite nextPageOff;
    [SerializeField]
    private Sprite nextPageOn;
    [SerializeField]
    private TMPro.TextMeshProUGUI pageNumber;
    [SerializeField]
    private DevilTypeAndIconContainerSO iconsForDevils;

    [SerializeField]
    private TMPro.TextMeshProUGUI obtainedText;
    [SerializeField]
    private RectTransform obtainedTextContainer;

    //* Blocker Screen between legend summons
    [Header("Legend buy timeout")]
    [SerializeField]
    private GameObject timeoutBlockerScreen;
    /// <summary>
    /// The full countdown, in seconds, that a summon resets timeLeftForNextLegend to. It is also
    /// the divisor for the slider fill.
    /// </summary>
    [SerializeField]
    private float timeForNextLegend = 0f;
    private string lastLegendBoughtName;
    [SerializeField]
    private Slider timeLeftSlider;
    [SerializeField]
    private TMPro.TextMeshProUGUI timeLeftText;
    [SerializeField]
    private TMPro.TextMeshProUGUI legendBoughtNameText;
    [HideInInspector]
    public float timeLeftForNextLegend;

    //* legends
    public List<LegendParameters> legendsSaved = new List<LegendParameters>();
    public List<LegendParameters> legendsSpawned = new List<LegendParameters>();

    /// <summary>
    /// Gets constructionObj.
    /// </summary>
    public ConstructionObject ConstructionObj { get => constructionObj; }

    private ConstructionObject constructionObj;
    public bool inited = false;
    public ResourcesValues resources;

    public float TimeForNextLegend => timeForNextLegend;

    public string LastLegendBoughtName => lastLegendBoughtName;

    /// <summary>
    /// Initializes the construction panel using
    /// building data, resources that feed it and,
    /// optionally, a reference to the associated construction
    /// building object.
    /// </summary>
    public override void SetParams(SpriteConstruction buildingData, ResourcesData resources, ConstructionObject obj = null)
    {
        // The same object is stored both as the base class's selected building and as
        // constructionObj. onUpdate reads constructionObj to decide whether the slots may sell.
        selectedBuilding = obj;
        constructionObj = obj;
        this.buildingData = buildingData;

        setOutline(buildingData.desc.outlineBuildingCard);
        updateLocalizationTexts();

        setName(buildingData.constructionName);

        // The container is rebuilt after the name changes, so its size matches the new text in
        // this frame.
        if (_NameContainer != null)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(_NameContainer);
        }
    }
    protected override void updateLocalizationTexts()
    {
        base.updateLocalizationTexts();
    }

    /// <summary>
    /// This override does not call the base version. It fills only the name, the description, the
    /// upgrade button and the headers.
    /// </summary>
    protected override void updateTextsFromSelectedBuilding()
    {
        initBuildingName();
        initBuildingDescription();
        initUpgradeButtonLocalization();
        initHeadersTexts();
    }

    bool _CanScrollDown = false;
    bool _CanScrollUp = false;

    private void OnEnable()
    {
        // Subscribed here and removed in OnDisable, so scrolling only pages while the panel object
        // is enabled.
        GlobalDataContainer.It.inputSystem.Input.UI.ScrollWheel.performed += OnScrollWheel;
        Canvas.ForceUpdateCanvases();
        csf.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
        csf.verticalFit = ContentSizeFitter.FitMode.Unconstrained;

        csf2.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
        csf2.verticalFit = ContentSizeFitter.FitMode.PreferredSize;

        // The legends are read from the character data first, then the slots are filled before the
        // spawned list is rebuilt, so the count text that follows reflects the current character pool.
        cacheLegends(GlobalDataContainer.It.charsInstancer.charsData);
        updateSlotByPage(currentPage);
        GetLegendsSpanwed();
        UpdateObtainedText();
    }

    private void OnDisable()
    {
        // The container may already be gone during teardown. Then there is nothing to unsubscribe
        // from.
        if (GlobalDataContainer.It != null)
        {
            GlobalDataContainer.It.inputSystem.Input.UI.ScrollWheel.performed -= OnScrollWheel;
        }
    }

    /// <summary>
    /// Represents time between individual scroll input
    /// </summary>
    private float scrollLockTime = 0f;

    private void OnScrollWheel(InputAction.CallbackContext ctx)
    {
        // onUpdate lowers scrollLockTime each frame, and every accepted wheel event resets it to
        // 0.3, so wheel events arrive at most about once every 0.3 seconds. The lock is reset even
        // when the visual is hidden.
        if (scrollLockTime < 0.00f)
        {
            if (visual.activeInHierarchy)
            {
                Vector2 value = ctx.ReadValue<Vector2>();
                // A positive y goes back one page. Any other y, zero included, goes forward one
                // page. Each direction is allowed only if the last controlChangePageButtons call
                // permitted it.
                if (value.y > 0f)
                {
                    if (_CanScrollDown)
                        changePageBy(-1);
                }
                else
                {
                    if (_CanScrollUp)
                        changePageBy(1);

                }
            }
            scrollLockTime = 0.3f;
        }
    }

    private void UpdateObtainedText()
    {
        // Shows the count against the cap of five. For example, 3 spawned with eveCorrection 1
        // gives "2/5". This is the same number SpawnedCount returns.
        obtainedText.text = ((legendsSpawned.Count - eveCorrection).ToString() + "/5");
        // The two children are rebuilt before their parent, so the container lays out from their
        // new sizes.
        LayoutRebuilder.ForceRebuildLayoutImmediate(obtainedTextContainer.GetChild(0).GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(obtainedTextContainer.GetChild(1).GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(obtainedTextContainer);
    }

    public int SpawnedCount()
    {
        return (legendsSpawned.Count - eveCorrection);
    }

    protected override void onStart()
    {
        UpdateObtainedText();
    }

    protected override void onUpdate()
    {
        // Time.deltaTime is subtracted here without any check for pause, so the scroll lock also
        // runs out while the game is paused.
        scrollLockTime -= Time.deltaTime;
        if (constructionObj == null)
        {
            constructionReady = false;
        }
        else
        {
            // Slots can sell only once the linked building reports itself constructed. If no
            // building is linked, they cannot sell.
            constructionReady = constructionObj.isConstructed() ? true : false;
        }

        if (!inited)
        {
            inited = true;
        }
        controlBlockerScreen();
    }

    public void tickTime()
    {
        // Multiplying by zero freezes the countdown while the time controller is paused.
        timeLeftForNextLegend -= Time.deltaTime * (GlobalDataContainer.It.timeController.isPaused ? 0 : 1);
    }

    public override void onFixedUpdate()
    {
    }

    public override void hidePanel()
    {
        visual.SetActive(false);
        updateSlotByPage(currentPage);
    }

    private void Awake()
    {
        // This hands the starting ready state to the slots, which the property setter skips when
        // the value is unchanged.
        for (int i = 0; i < CardSlots.Length; i++)
        {
            CardSlots[i].ConstructionReady = _constructionReady;
        }

        controlChangePageButtons();
        foreach (var item in iconsForDevils.DevilTypeAndIcons)
        {
            item.TypeText.registerEventStandalone();
        }
        // The panel object ends its own setup inactive.
        this.gameObject.SetActive(false);
    }

    public void updateDevilNameWithGenerated(int i)
    {

    }

    public void cacheLegends(CharacterParametersData legends)
    {
        // A fresh list replaces the old one, so repeated calls never collect duplicates.
        legendsSaved = new List<LegendParameters>();

        foreach (CharacterParameters item in legends.characters)
        {
            if (item is LegendParameters)
            {
                // A legend is left out only when both hold: the scenario name contains "sandbox"
                // and the character name contains "dalai". Both checks ignore case.
                if (!GlobalDataContainer.It.scenarioController.currentScenario.name.ToLower().Contains("sandbox") || !item.charName.ToLower().Contains("dalai"))
                    legendsSaved.Add((LegendParameters)item);
            }
        }
    }

    public void changePageBy(int num)
    {
        // The page is not clamped here. Callers depend on the permission flags and the button
        // states to stay in range.
        currentPage += num;
        updateSlotByPage(currentPage);
        controlChangePageButtons();
    }

    private void controlChangePageButtons()
    {
        _CanScrollDown = true;
        _CanScrollUp = true;
        pageNumber.SetText($"{currentPage + 1}");
        //too many pages
        if ((currentPage + 1) * CardSlots.Length >= legendsSaved.Count)
        {
            //block next button bcs there is nothing on next page
            nextPageButtonImage.enabled = false;
            nextPageButton.enabled = false;

            _CanScrollUp = false;
        }
        else
        {
            nextPageButtonImage.enabled = true;
            nextPageButton.enabled = true;
        }
        //to few pages
        if (currentPage <= 0)
        {
            _CanScrollDown = false;
            //block previous button bcs there is 0 page so cant be negative
            previousPageButtonImage.enabled = false;
            previousPageButton.enabled = false;
        }
        else
        {
            previousPageButtonImage.enabled = true;
            previousPageButton.enabled = true;
        }
        // This refills the slots as well, so changePageBy fills them twice for each page turn.
        updateSlotByPage(currentPage);
        Debug.Log(currentPage);
    }

    public void updateSlotByPage(int pageCount)
    {
        // Whether the "new" labels show depends on currentPage, while the slot range below uses
        // pageCount. On page 0, the label on the first two slots is turned on only while their
        // hover flag is unset. When the flag is set, it is left alone here.
        if (this.currentPage == 0)
        {
            HellProgressController hpc = GlobalDataContainer.It.hellProgressController;
            if (!hpc.isLegendHovered[0])
            {
                this.CardSlots[0].newText.SetActive(true);
            }
            if (!hpc.isLegendHovered[1])
            {
                this.CardSlots[1].newText.SetActive(true);
            }
        }
        else
        {
            this.CardSlots[0].newText.SetActive(false);
            this.CardSlots[1].newText.SetActive(false);
        }
        // Slot j shows legend pageCount * slots + j. For example, with 4 slots on page 2 the slots
        // cover indices 8 to 11. With 10 legends, indices 10 and 11 fall past the end, so those
        // two slots are hidden.
        int row1 = pageCount * this.CardSlots.Length;
        for (int j = 0; j < CardSlots.Length; j++)
        {
            int index = row1 + j;
            if (index >= legendsSaved.Count || index < 0)
            {
                CardSlots[j].gameObject.SetActive(false);
                continue;
            }

            if (legendsSaved[index] == null)
            {
                CardSlots[j].gameObject.SetActive(false);
            }
            else
            {
                CardSlots[j].gameObject.SetActive(true);
                CardSlots[j].Set(legendsSaved[index]);
                CardSlots[j].updateCard();
                CardSlots[j].onButtonHoverEnd();
                bool isFound = false;
                foreach (var icon in iconsForDevils.DevilTypeAndIcons)
                {
                    // The first icon entry whose aura type appears in the legend's asset name sets
                    // the slot's icon and type text. If none matches, the slot keeps its previous
                    // icon.
                    if (legendsSaved[index].name.ToLower().Contains(icon.DevilsTypeOfAura.ToLower()))
                    {
                        CardSlots[j].LegendsIconType.sprite = icon.DevilsIcon;
                        CardSlots[j].updateLegendsTypeText(icon.TypeText);
                        isFound = true;
                        break;
                    }

                }


            }
        }
    }
    /// <summary>
    /// Figures out which legends are already spawned in and adds them to list.
    /// </summary>
    public void GetLegendsSpanwed()
    {
        // A legend counts as spawned when it is absent from the list getCharactersNotInList
        // returns for the blocking pool.
        legendsSpawned = new List<LegendParameters>();
        List<CharacterParameters> list = GlobalDataContainer.It.charsInstancer.charsData.getCharactersNotInList(GlobalDataContainer.It.charsMgr.CharacterUsedBlockingPool);
        foreach (LegendParameters legend in legendsSaved)
        {
            if (!list.Contains(legend))
                legendsSpawned.Add(legend);
        }
    }

    /// <summary>
    /// Returns bool after checking if legend has been already spawned in the scene or no
    /// </summary>
    public bool CheckIfLegendAlreadySpawned(LegendParameters legend)
    {
        // A linear search that compares each entry with ==. It is only as current as the last
        // GetLegendsSpanwed or TryBuyLegend call.
        foreach (LegendParameters parameter in legendsSpawned)
        {
            if (legend == parameter)
                return true;
        }
        return false;
    }

    //* Legend timeout logic

    /// <summary>
    /// Loads legend summoning state from saved data
    /// </summary>
    /// <param name="info">Info about last summoned legend</param>
    public void loadData(LegendSummoningInfo info)
    {
        // This restores the countdown and the count correction from a save, so the blocker screen
        // and the limit resume where they stopped.
        lastLegendBoughtName = info.lastSummonedLegendName;
        timeLeftForNextLegend = info.legendTimeoutLeft;
        eveCorrection = info.eveCorrection;
    }

    /// <summary>
    /// When hitting the buy button on legend - tries to summon it
    /// </summary>
    /// <param name="index">Index of card on which button was triggered</param>
    public void TryBuyLegend(int index)
    {
        // The card index is turned into a list index the same way updateSlotByPage does it. For
        // example, card 1 on page 2 with 4 slots is legend 9.
        int arrayIndex = CardSlots.Length * currentPage + index;
        LegendParameters _legend = legendsSaved[arrayIndex];
        // Affordability is checked against the slot's V. That is the cost the slot last built in
        // its own cost check, which grows with the spawned count.
        if (_legend == null || !GlobalDataContainer.It.resourcesControl.resourceData.isAffordable(CardSlots[index].V))
            return;

        // Nothing is bought if this legend is already spawned, or if five already count toward the
        // limit after subtracting eveCorrection.
        if (!CheckIfLegendAlreadySpawned(_legend) && legendsSpawned.Count - eveCorrection < 5)
        {
            GlobalDataContainer.It.charsInstancer.addCharacterToSystem(Vector2Int.zero, true, false, _legend);
            CardSlots[index].onSlotHoverEnd();
            legendsSpawned.Add(_legend);

            UpdateObtainedText();
            lastLegendBoughtName = _legend.charName;
            // A summon restarts the full countdown. The next onUpdate then turns the blocker
            // screen on.
            timeLeftForNextLegend = timeForNextLegend;
            // Resources are taken after the character is added, using the same V that was checked
            // above.
            GlobalDataContainer.It.resourcesControl.resourceData.decreaseResources(CardSlots[index].V);
        }
        updateTimeoutBlockerScreen();
        updateSlotByPage(currentPage);
    }


    /// <summary>
    /// Controls blocker screen on update depending on timeout for next legend
    /// </summary>
    private void controlBlockerScreen()
    {
        // This runs every frame from onUpdate. The screen is visible while any time is left.
        if (timeLeftForNextLegend <= 0)
            turnOffBlockerScreen();
        else
            turnOnBlockerScreen();
        // The fill is the time left as a share of the full countdown. For example, 30 seconds
        // left, a minimum of 0 and a 60-second countdown give 0.5.
        timeLeftSlider.value = (timeLeftForNextLegend - timeLeftSlider.minValue) / timeForNextLegend;
        // The time is truncated to whole seconds before formatting.
        timeLeftText.text = formatTimeHoursMinSeconds((int)timeLeftForNextLegend);
        legendBoughtNameText.text = lastLegendBoughtName;
    }

    private void turnOnBlockerScreen()
    {
        timeoutBlockerScreen.gameObject.SetActive(true);
    }

    private void turnOffBlockerScreen()
    {
        timeoutBlockerScreen.gameObject.SetActive(false);
    }

    private void updateTimeoutBlockerScreen()
    {

    }

    /// <summary>
    /// Formats timeout to text for visualisation
    /// </summary>
    /// <param name="time">Timeout go format</param>
    /// <returns></returns>
    string formatTimeHoursMinSeconds(int time)
    {
        // For example, 3725 seconds gives 62 minutes, 1 hour and 2 minutes left over, then 3725 -
        // 3600 - 120 = 5 seconds, so "01:02:05".
        int minutes = time / 60;
        int hours = minutes / 60;
        int min = minutes - 60 * hours;
        int seconds = time - 60 * 60 * hours - 60 * min;
        return string.Format("{0:D2}:{1:D2}:{2:D2}", hours, min, seconds);
    }
}
