/*
 * Paged list of summonable devils shown through the child card slots, one page at a time, where
 * the page size equals the number of slots. Awake collects the slots, caches either the scenario's
 * devils or the global list, gives each one a generated name, and sets up the page buttons.
 * changePageBy moves the page and updateSlotByPage fills the slots from the cached list.
 * TryBuyDevil turns a slot index back into a list index with the same arithmetic. onUpdate pushes
 * the construction's built state to every slot through constructionReady.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Linq;

public class DevilSummonCardPanel : BaseConstructionPanel
{
    [SerializeField] Button previousPageButton;
    [SerializeField] Button nextPageButton;
    [SerializeField] Image previousPageButtonImage;
    [SerializeField] Image nextPageButtonImage;
    [SerializeField] Sprite previousPageOn;
    [SerializeField] Sprite previousPageOff;
    [SerializeField] Sprite nextPageOff;
    [SerializeField] Sprite nextPageOn;
    [SerializeField] TextMeshProUGUI pageNumber;

    [SerializeField] DevilTypeAndIconContainerSO iconsForDevils;

    int currentPage = 0;
    bool _constructionReady;
    /// <summary>
    /// Replaced in Awake by the slots found among the children.
    /// </summary>
    DevilSummonCardSlot[] CardSlots = new DevilSummonCardSlot[3];
    ConstructionObject constructionObj;
    List<BaseConstruction> devilsSaved = new List<BaseConstruction>();

    public bool constructionReady
    {
        set
        {
            // Slots are updated only when the value actually changes, not on every frame.
            if (_constructionReady != value)
            {
                _constructionReady = value;
                for (int i = 0; i < CardSlots.Length; i++)
                {
                    CardSlots[i].ConstructionReady = value;
                }
            }
        }
    }
    public ConstructionObject ConstructionObj { get => constructionObj; }
    public bool inited = false;


    public override void SetParams(SpriteConstruction buildingData, ResourcesData resources, ConstructionObject obj = null)
    {
        selectedBuilding = obj;
        constructionObj = obj;
        this.buildingData = buildingData;
        setOutline(buildingData.desc.outlineBuildingCard);
        updateLocalizationTexts();
        setName(buildingData.constructionName);

        if (_NameContainer != null)
        {
            // Forces the layout to rebuild now, so the name container fits the new name straight
            // away.
            UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(_NameContainer);
        }
    }


    protected override void updateTextsFromSelectedBuilding()
    {
        initBuildingName();
        initBuildingDescription();
        initUpgradeButtonLocalization();
        initHeadersTexts();
    }
    /// <summary>
    /// Refills the current page each time the panel is enabled again.
    /// </summary>
    private void OnEnable()
    {
        updateSlotByPage(currentPage);
    }

    protected override void onStart()
    {
    }

    protected override void onUpdate()
    {
        // A missing construction counts as not ready.
        constructionReady = (constructionObj == null) ? false : constructionObj.isConstructed();

        if (!inited)
        {
            inited = true;
        }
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
        // Without an argument, GetComponentsInChildren returns only active components, so slots
        // that are inactive at Awake are not collected.
        CardSlots = GetComponentsInChildren<DevilSummonCardSlot>();
        for (int i = 0; i < CardSlots.Length; i++)
        {
            CardSlots[i].ConstructionReady = _constructionReady;
        }
        // Scenario panels use that scenario's devil set; otherwise the global devil list is used.
        if (GlobalDataContainer.It.DevilsManager.isSetPanelPerScenario)
            cacheDevils(GlobalDataContainer.It.DevilsManager.currentDevilsForScenario.Devils);
        else
            cacheDevils(GlobalDataContainer.It.DevilsManager.DevilConstructions);
        controlChangePageButtons();

        foreach (var type in iconsForDevils.DevilTypeAndIcons)
            type.TypeText.registerEventStandalone();
    }

    public void updateDevilNameWithGenerated(int i)
    {
        // The generated name is stored on the construction itself and obtained from
        // DevilsManager's no-repeat generator.
        devilsSaved[i].DevilNameGeneratedString = GlobalDataContainer.It.DevilsManager.generateNameWithoutRepeats();
    }

    public void cacheDevils(BaseConstruction[] devils)
    {
        // Copying into a new list lets the cached order and entries be used independently of the
        // source array.
        devilsSaved = new List<BaseConstruction>(devils);
        setDevilNames();
    }

    void setDevilNames()
    {
        for (int i = 0; i < devilsSaved.Count; i++)
        {
            updateDevilNameWithGenerated(i);
        }
    }

    public void changePageBy(int num)
    {
        // The page is not clamped here; staying in range depends on the page buttons being
        // disabled at the ends.
        currentPage += num;
        updateSlotByPage(currentPage);
        controlChangePageButtons();
    }

    private void controlChangePageButtons()
    {
        pageNumber.SetText(string.Format("{0}", currentPage + 1), true);
        // Next is disabled once this page reaches the end of the list: with 3 slots and 7 devils,
        // page index 1 gives 6 < 7 and stays enabled, while page index 2 gives 9 >= 7 and is
        // disabled.
        if ((currentPage + 1) * CardSlots.Length >= devilsSaved.Count)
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
        updateSlotByPage(currentPage);
        Debug.Log(currentPage);
    }

    public void updateSlotByPage(int pageCount)
    {
        // The page's first list index: page index 2 with 3 slots shows entries 6, 7 and 8.
        int index = pageCount * CardSlots.Length;
        for (int i = 0; i < CardSlots.Length; i++)
        {
            int currentIndex = index + i;
            // Slots whose index falls outside the list are hidden until a page fills them again.
            if (currentIndex >= devilsSaved.Count || currentIndex < 0) { CardSlots[i].gameObject.SetActive(false); continue; }
            CardSlots[i].gameObject.SetActive(true);
            // A null entry leaves the slot active with whatever it showed before.
            if (devilsSaved[currentIndex] == null) { continue; }
            CardSlots[i].Set(devilsSaved[currentIndex]);
            CardSlots[i].updateCard();
            CardSlots[i].onButtonHoverEnd();
            bool isFindedType = false;
            // The icon type is found by a case-insensitive substring match on the devil's name,
            // and the first match wins. If nothing matches, the entry whose aura contains
            // "default" supplies the icon.
            foreach (var type in iconsForDevils.DevilTypeAndIcons)
            {
                if (devilsSaved[currentIndex].name.ToLower().Contains(type.DevilsTypeOfAura.ToLower()))
                {
                    CardSlots[i].DevilsIconType.sprite = type.DevilsIcon;
                    CardSlots[i].updateDevilsTypeText(type.TypeText);
                    isFindedType = true;
                    break;
                }
            }
            if (!isFindedType)
            {
                CardSlots[i].DevilsIconType.sprite = iconsForDevils.DevilTypeAndIcons.Find(x => x.DevilsTypeOfAura.Contains("default")).DevilsIcon;
            }
        }
    }
    public void TryBuyDevil(int index)
    {
        // Uses the same arithmetic as updateSlotByPage, so the clicked slot buys the devil it
        // displays.
        int id = CardSlots.Length * currentPage + index;
        DevilsController Devils = GlobalDataContainer.It.DevilsManager;
        if (Devils.canBuyDevil(id))
        {
            Devils.setDevil(id);
            // Resets the slot's hover state after a successful purchase.
            CardSlots[index].onSlotHoverEnd();
        }
    }
}
