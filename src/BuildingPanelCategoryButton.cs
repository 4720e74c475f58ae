/*
 * A toggle button for one building category in the building panel. Awake refreshes the localized
 * texts and caches the Toggle. Start subscribes setCategory to the toggle and OnDestroy removes
 * it. When the user flips the toggle, the assigned panel regroups its buildings by this category.
 * setIsOn lets the panel change the toggle without re-entering that callback. Hover methods fill,
 * show and place a tip window.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildingPanelCategoryButton : MonoBehaviour
{
    private BuildingChoiceUI buildingPanel;

    public BuildingChoiceUI BuildingPanel { get => buildingPanel; set => buildingPanel = value; }

    private Toggle button;

    [SerializeField]
    private BuildingCategory category;

    public BuildingCategory Category => category;

    [SerializeField]
    private MyEnumBuildingPanelCategory panelCategory;


    [SerializeField]
    private Image iconImage;

    [Header("Button expansion")]
    [SerializeField]
    private Image backgroundImage;
    [SerializeField]
    private GameObject expandedContent;
    [SerializeField]
    private Sprite expanadedSprite;
    [SerializeField]
    private Sprite basicSprite;

    [SerializeField]
    private TMPro.TextMeshProUGUI categoryButtonExtendedText;

    [Header("Tip Window")]
    [SerializeField]
    private OnHoverTipWindow TipWindow;

    [SerializeField]
    private void Awake()
    {
        // Fetched here because Start and OnDestroy use it. A missing Toggle makes both throw.
        button = GetComponent<Toggle>();
        panelCategory.localizedDesc.updateText();
        panelCategory.localizedHeader.updateText();
        // Overrides any inspector value with the Image on this same object.
        backgroundImage = GetComponent<Image>();
        category.CategoryName.updateText();
        category.CategoryDescription.updateText();
    }

    void Start()
    {
        
        button.onValueChanged.AddListener(setCategory);   
        if (iconImage != null && category.CategoryImage != null)
        {
            iconImage.sprite = category.CategoryImage;
        }
    }

    void OnDestroy()
    {
        button.onValueChanged.RemoveListener(setCategory);

    }
    private void setCategory(bool value)
    {
        
        // The panel is assigned from outside; until then a toggle change does nothing.
        buildingPanel?.categorizeBuildingsByCategory(category.Cat);
    }

    public void setIsOn(bool status)
    {
        // Changes state without raising onValueChanged, so the panel can sync its buttons without
        // setCategory calling back into it.
        button.SetIsOnWithoutNotify(status);
        expandedContent.gameObject.SetActive(status);
        handleButtonExpansion(status);
        if (categoryButtonExtendedText != null)
        {
            categoryButtonExtendedText.text = category.GetName();
        }
    }

    public void onHover(Vector2 p)
    {
        if (TipWindow == null)
        {
            Debug.Log("Null Tip Window");
            return;
        }
        TipWindow.resetParams();
        TipWindow.setTitle(category.GetName(), GlobalDataContainer.It.constructionPanelUniversalData.tipWindowHeaderColor);
        // The description is set empty so the tip shows only the category name.
        TipWindow.setDesc("", GlobalDataContainer.It.constructionPanelUniversalData.tipWindowTextColor);
        TipWindow.resetParams();
        TipWindow.SetActive(true);
        TipWindow.setPosition(p + TipWindow.getPercOffset(-0.015f, 0.015f));
    }

    public void handleButtonExpansion(bool expanded)
    {
        expandedContent.SetActive(expanded);
        if (backgroundImage == null)
            return;
        if (expanded)
        {
            backgroundImage.sprite = expanadedSprite;
        }   
        else
        {
            backgroundImage.sprite = basicSprite;
        }
        // Resizes the image to the new sprite's own size, because the expanded and basic sprites
        // can differ in size.
        backgroundImage.SetNativeSize();
     }

    public void onEndHover()
    {
        // Unlike onHover, this has no null check, so TipWindow must be assigned.
        TipWindow.SetActive(false);
    }

}
