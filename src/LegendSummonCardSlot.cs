using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Represents card with Legend summon data
/// </summary>
public class LegendSummonCardSlot : MonoBehaviour
{
    public int ID;
    [SerializeField]
    private GameObject frontPage;
    [SerializeField]
    private GameObject backPage;

    //* UI visuals
    [SerializeField]
    private GameObject boughtPage;
    private LegendParameters legendAssigned;
    [SerializeField]
    private TextMeshProUGUI LegendNameText;
    [SerializeField]
    private TextMeshProUGUI LegendEffectDescription;
    [SerializeField]
    private TextMeshProUGUI legendCostSuff;
    [SerializeField]
    private TextMeshProUGUI legendCostCryst;
    [SerializeField]
    private UnityEngine.UI.Image legendAvatarSlot;
    [SerializeField]
    private UnityEngine.UI.Button buyButton;
    [SerializeField]
    private UnityEngine.UI.Image buttonSuffImage;
    [SerializeField]
    private UnityEngine.UI.Image buttonCrystImage;
    private bool buttonHovered = false;
    [SerializeField]
    private TextMeshProUGUI buttonNotHoveredSuffText;
    [SerializeField]
    private TextMeshProUGUI buttonNotHoveredCrystText;
    [SerializeField]
    private TextMeshProUGUI buttonHoveredText;
    [SerializeField]
    private TextMeshProUGUI buttonDisabledText;
    [SerializeField]
    private LegendSummonCardPanel legendSummonCardPanel; //reference to main UI element
    [SerializeField]
    private UnityEngine.UI.Image legendsIconType;
    public UnityEngine.UI.Image LegendsIconType
    {
        get => legendsIconType;
        set => legendsIconType = value;

    }
    [SerializeField]
    private TextMeshProUGUI legendTypeText;
    [SerializeField]
    private UnityEngine.UI.Image censor;

    [SerializeField]
    private RectTransform censorRectTransform;

    [SerializeField]
    private UnityEngine.UI.Image modifierImage;

    //* Legends spawn logic
    public bool ConstructionReady;

    public GameObject newText;


    [SerializeField]
    private int essenceIncrease;
    [SerializeField]
    private int blueCrystalIncrease;
    public ResourcesValues V => v;

    public void onSlotHover()
    {
        this.frontPage.SetActive(false);
        this.backPage.SetActive(true);
        // The ID must be 1 or 2 for the matching isLegendHovered entry to be set; other IDs change
        // nothing.
        HellProgressController hpc = GlobalDataContainer.It.hellProgressController;
        if (this.legendSummonCardPanel.currentPage == 0)
        {
            //This works because I get each card from array in correct order between 0 and 1 used as an indexer into a bool array
            if (ID == 1)
            {
                hpc.isLegendHovered[0] = true;
                newText.SetActive(false);
            }

            if (ID == 2)
            {
                hpc.isLegendHovered[1] = true;
                newText.SetActive(false);
            }

        }
    }

    void Start()
    {

    }
    void Awake()
    {
        // Subscribed in Awake and removed in OnDestroy, so a disabled card still follows
        // censorship changes.
        HellSettings.OnCensorshipChanged += updateCensor;
    }

    void updateCensor(bool newStatus)
    {
        // Cards with no legend leave the censor image alone until Set assigns one.
        if (legendAssigned == null)
        {
            return;
        }
        censor.enabled = newStatus;
    }

    void OnDestroy()
    {
        HellSettings.OnCensorshipChanged -= updateCensor;
    }

    void OnEnable()
    {
        updateCard();
    }
    public void updateCard()
    {
        if (legendAssigned != null)
        {
            CheckAndSetButtonInteractive();
            updateCosts();
        }

    }
    public void onSlotHoverEnd()
    {
        this.frontPage.SetActive(true);
        this.backPage.SetActive(false);
    }



    //* Update / refresh visual

    void Update()
    {
        // Every frame, names and cost labels are refreshed so prices follow the summon count.
        if (legendAssigned == null)
        {
            return;
        }

        updateCostBtton();
        updateLegendNameInCard();
        updateButtonLabelText(getCalculatedEssenceCost(), getCalculatedCrystalsCost());
    }

    private void updateCostBtton()
    {
        // The buy button's state is rechecked each frame only while it is hovered; otherwise that
        // happens through updateCard.
        if (legendAssigned != null && buttonHovered)
        {
            CheckAndSetButtonInteractive();
        }
    }

    private void CheckAndSetButtonInteractive()
    {
        // The bought page is cleared first so a slot reused for another legend does not keep the
        // previous legend's state.
        setSlotNotBough();
        buyButton.gameObject.SetActive(true);
        //if this legend is already spawned block button and set text to bought
        if (legendSummonCardPanel.CheckIfLegendAlreadySpawned(legendAssigned))
        {
            setButtonNotInteractive();
            setSlotBought();
            buyButton.gameObject.SetActive(false);

            return;
        }
        //if cost bigger than we have block the button 
        if (checkCost())
        {
            setButtonNotInteractive();
            return;
        }
        //if more than 5 legends block button
        if (legendSummonCardPanel.SpawnedCount() >= 5)
        {
            setButtonNotInteractive();
            return;
        }
        //if everything is alright we can enable interaction
        setButtonInteractive();
    }
    private int getCalculatedEssenceCost()
    {
        int a = legendSummonCardPanel.SpawnedCount();
        // The cost rises linearly with the summon count, e.g. base 100, increase 50 and 2 summoned
        // gives 200.
        int value = essenceIncrease * a + legendAssigned.costEssence;
        return value;
    }

    private int getCalculatedCrystalsCost()
    {
        int a = legendSummonCardPanel.SpawnedCount();
        int value = blueCrystalIncrease * a + legendAssigned.costCrystals;
        return value;
    }

    /// <summary>
    /// Updates cost in cards if there are changes
    /// </summary>
    private void updateCosts()
    {
        int legendsCount = legendSummonCardPanel.SpawnedCount();
        int a = lastCachedLegendsCount;
    }

    private ResourcesValues v = new ResourcesValues();
    private ResourceValue blueCrystals = new ResourceValue();
    private ResourceValue essence = new ResourceValue();

    /// <summary>
    /// Based on resources cost returns true or false if we can afford this legend
    /// </summary>
    /// <returns>Returns true or false if we can buy this legend or not</returns>
    private bool checkCost()
    {
        // V is refilled with reused objects on every check, so it always holds exactly the two
        // current costs.
        v.resourceValues.Clear();
        blueCrystals.type = ResourceType.BLUE_CRYSTALS;
        blueCrystals.value = getCalculatedCrystalsCost();
        essence.type = ResourceType.ESSENCE;
        essence.value = getCalculatedEssenceCost();
        v.resourceValues.Add(blueCrystals);
        v.resourceValues.Add(essence);

        return !GlobalDataContainer.It.resourcesControl.resourceData.isAffordable(v);
    }
    /// <summary>
    /// We treat non bougth page as base so there is nothing to set
    /// </summary>
    private void setSlotNotBough()
    {
        boughtPage.SetActive(false);
    }
    /// <summary>
    /// If we already bought an legend we set page to boughtPage and we activate it
    /// </summary>
    private void setSlotBought()
    {
        boughtPage.SetActive(true);
    }

    /// <summary>
    /// Change button label after hover
    /// </summary>
    public void onButtonHoverEffect()
    {
        // Hover changes are skipped on bought cards so their label stays put.
        if (!legendSummonCardPanel.CheckIfLegendAlreadySpawned(legendAssigned))
        {
            buttonHovered = true;
            buttonSuffImage.gameObject.SetActive(false);
            buttonCrystImage.gameObject.SetActive(false);
        }


    }

    /// <summary>
    /// change button label after hover end
    /// </summary>
    public void onButtonHoverEnd()
    {
        if (!legendSummonCardPanel.CheckIfLegendAlreadySpawned(legendAssigned))
        {
            buttonHovered = false;
            buttonSuffImage.gameObject.SetActive(true);
            buttonCrystImage.gameObject.SetActive(true);
        }

    }

    private void setButtonNotInteractive()
    {
        buyButton.interactable = false;
    }

    private void setButtonInteractive()
    {
        buyButton.interactable = true;
    }

    internal void Set(LegendParameters legend)
    {
        legendAssigned = legend;
        updateCosts();
        updateVisuals();

        // Censorship is applied straight away, since the change event only covers later changes.
        updateCensor(GlobalDataContainer.It.mainSettings.isCensored);

    }

    /// <summary>
    /// Changes names and effect texts on cards
    /// </summary>
    public void updateVisuals()
    {
        updateLegendNameInCard();
        updateEffectText();
        updateEffectIcon();
        updateAvatar();
        updateButtonLabelText(getCalculatedEssenceCost(), getCalculatedCrystalsCost());
    }

    private void updateEffectIcon()
    {
        modifierImage.sprite = legendAssigned.GetAuraModifierAbsolute().modifierImage;
    }

    public void updateLegendsTypeText(ObjectLocalizedText text)
    {
        legendTypeText.SetText(text.textLocalized.getText());
    }

    private void updateLegendNameInCard()
    {
        if (this.legendAssigned == null)
        {
            return;
        }

        LegendNameText.text = legendAssigned.GetSimName();
    }

    private void updateEffectText()
    {
        LegendEffectDescription.text = legendAssigned.GetAuraModifierAbsolute().modifierDescriptionText.getText();
    }

    private void updateAvatar()
    {
        if (legendAssigned.charFigure != null)
        {
            legendAvatarSlot.sprite = legendAssigned.WallOfLegendsSprite;
        }
        else
        {
            legendAvatarSlot.sprite = legendAssigned.WallOfLegendsSprite;
        }
    }

    private int lastCachedLegendsCount = -1;

    /// <summary>
    /// Changes costs visual on card based on passed variables
    /// </summary>
    /// <param name="newCostSuff">New cost suff</param>
    /// <param name="newCostCryst">New cost cryst</param>
    private void updateButtonLabelText(int newCostSuff, int newCostCryst)
    {
        // While hovered, the two cost labels are hidden and their numbers are not refreshed.
        if (buttonHovered)
        {
            buttonNotHoveredSuffText.gameObject.SetActive(false);
            buttonNotHoveredCrystText.gameObject.SetActive(false);
            buttonHoveredText.gameObject.SetActive(true);
        }
        else
        {
            buttonNotHoveredSuffText.gameObject.SetActive(true);
            buttonNotHoveredCrystText.gameObject.SetActive(true);
            buttonHoveredText.gameObject.SetActive(false);
            legendCostSuff.text = newCostSuff.ToString();
            legendCostCryst.text = newCostCryst.ToString();
        }
    }
}
