/*
 * Runs a building-selection panel that shows construction level groups four at a time. When cycle
 * mode is on, it instead steps through the cycle buttons of an extended overlay and shows the
 * buildings of the chosen cycle. setBuildings loads a new list: it resets paging, passes the list
 * to the cycles manager, fills the visual buttons, marks locked and newly researched entries, and
 * rebuilds the overlay's cycle buttons. scrollIndex drives paging in standard mode and
 * currentButtonIndex drives it in cycle mode; the scroll handlers move both, and setUpDown shows
 * or hides the arrows according to the active mode. Category buttons come from the categories of
 * the buildings, and the scroll wheel listener is attached in showPanel and detached in hidePanel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.Rendering;
using UnityEngine.UI;
using ZalvaTor.HellArchitect.Map;

using Image = UnityEngine.UI.Image;
using Slider = UnityEngine.UI.Slider;
using Toggle = UnityEngine.UI.Toggle;

/// <summary>
/// The pointer enter and exit handlers let the wheel handler scroll only while the cursor is over
/// the panel.
/// </summary>
public class BuildingChoiceUI : BaseComponentCacheBehaviour, IPointerEnterHandler, IPointerExitHandler
{
	[Header("Base")]
	[SerializeField] private Image backgroundImage;
	[SerializeField] private Sprite defaultbackground;
	[SerializeField] private Sprite biggerBackground;
	[SerializeField] private BuildingPanelExtendedOveraly extendedOverlay;
	public ZalvaTor.HellArchitect.Map.MapInteractionController interactionController;
	public MapActionType mapActionType;
	
	public ConstructionsManager constrsManager;
	public TextMeshProUGUI categoryTitle;
	public TextMeshProUGUI categoryDesc;
	public ScrollRect scrollRect;
	public TextMeshProUGUI cardIndexText;
	
	public float[] scrollArray = new float[4];
	/// <summary>
	/// Unfiltered source list: SetBuildingsWithNoFilter shows it as is and
	/// categorizeBuildingsByCategory filters it, so it must be filled before either runs.
	/// </summary>
	public List<ConstructionsHolder.ConstructionLevelGroup> buildingsCached =
		new List<ConstructionsHolder.ConstructionLevelGroup>();

	public List<BuildingPanelCategoryButton> categorizationButtons = new List<BuildingPanelCategoryButton>();
	/// <summary>
	/// The subset of categorizationButtons made visible by the last SetAvailableCategories call;
	/// its count decides whether the category strip and its layout are used.
	/// </summary>
	private List<BuildingPanelCategoryButton> activeCategoryButtons = new List<BuildingPanelCategoryButton>();

	
	/// <summary>
	/// The list paged in standard mode; setBuildings replaces it with the caller's list object, so
	/// the panel and the caller share one list.
	/// </summary>
	private List<ConstructionsHolder.ConstructionLevelGroup> currentBuildings =
		new List<ConstructionsHolder.ConstructionLevelGroup>();

	private int maxPages = 5;
	/// <summary>
	/// Page size for the scroll arithmetic, so page n starts at group n * maxBuildings. The fill
	/// loops use a literal 4 for the number of visual slots.
	/// </summary>
	private int maxBuildings = 4;
	private int itemsPerPage = 4;
	public BuildingButtonFontSettings resourcesFontSettings;


	[SerializeField] private OnHoverTipWindow tipWindow;
	[SerializeField] private RectTransform headerLayoutGroup;

	[Header("Up&&Down")]
	public Sprite upActive;

	public Sprite upEnd;
	public Sprite downActive;
	public Sprite downEnd;
	public Image upImage;
	public Image downImage;

	private ConstructionsManager.ConstructionCategory category;

	//animacje wykrzyknik
	[SerializeField] private BuildingPanelLabelInfo labelInfo;

	[Header("Cycles manager")] 
	public BuildingCyclesManager CyclesManager = new BuildingCyclesManager();
	/// <summary>
	/// Cycles for the resource chosen in the overlay, refreshed by updateCurrentCycles;
	/// currentCycleIndex indexes into it.
	/// </summary>
	private List<BuildingProductionCycle> currentCycles = new List<BuildingProductionCycle>();
	
	[Header("Buildings")] public BuildingButton[] buildingsVisual;
	[SerializeField] private RectTransform buildingsTransform;
	/// <summary>
	/// Anchored Y of the buildings row while the category strip is visible; the basic and extended
	/// layouts use standarddBuildingsYPosition instead.
	/// </summary>
	[SerializeField] private float categoryShownBuildingsYPosition;
	[SerializeField] private float standarddBuildingsYPosition;


	[SerializeField] private ToggleGroup group;

	public int ItemsPerPage => itemsPerPage;

	public List<BuildingProductionCycle> CurrentCycles => currentCycles;

	public void SetCategory(ConstructionsManager.ConstructionCategory newCategory)
	{
		category = newCategory;
	}

	[SerializeField] private BuildingPanelResearchNotificationController researchNotificationController;

	
	/// <summary>
	/// Zero-based page in standard mode; setBuildings and SetCyclesBuilding both reset it to 0.
	/// </summary>
	public int scrollIndex;

	[Header("Localization")] public ObjectLocalizedText localizedName;

	private bool isPointerOver;
	/// <summary>
	/// Update lowers this every frame; the wheel handler acts only once it is below zero and then
	/// sets it to 0.3, so the wheel steps at most one page per 0.3 seconds.
	/// </summary>
	private float scrollLockTime;
	/// <summary>
	/// Group count from the last setBuildings call; currentLastPage turns it into a page count.
	/// </summary>
	public int lastRefreshBuildingsCount;
	[SerializeField] private GameObject categoriesParent;
	public Toggle defaultToggle;
	public ObjectLocalizedText _AllHoverHeaderLocalizedText;
	public ObjectLocalizedText _AllHoverDescriptionLocalizedText;
	/// <summary>
	/// True only after SetExtendedUIPanel passes its checks, until SetBasicUIPanel runs; it
	/// switches scrolling, arrows and research checks to cycle mode.
	/// </summary>
	private bool cyclePanelOn;
	public bool CyclePanelOn => cyclePanelOn;

	public BuildingPanelExtendedOveraly ExtendedOverlay => extendedOverlay;

	// Start is called before the first frame update
	private void Start()
	{
		// Runs after Awake, so the cycles are created a second time before the list is kept.
		// currentBuildings is still empty unless setBuildings ran first, and in that case no
		// category button becomes active.
		setTipWindowForBuildings();
		initFontSettings();
		initLocalization();
		CyclesManager.CreateAllCycles();
		cycles = CyclesManager.Cycles;
		SetAvailableCategories(getTypes(currentBuildings));
		updateSelectedCategoryDependingOnNumberOfCategories();
	}

	public void SetBasicUIPanel()
	{
		cyclePanelOn = false;
		// SetNativeSize follows each sprite swap so the image takes the size of the new sprite.
		backgroundImage.sprite = defaultbackground;
		backgroundImage.SetNativeSize();
		extendedOverlay.Hide();
		buildingsTransform.anchoredPosition = new Vector2(buildingsTransform.anchoredPosition.x,
			standarddBuildingsYPosition);
		categoriesParent.gameObject.SetActive(false);
	}

	public void SetExtendedUIPanel()
	{
		categoriesParent.gameObject.SetActive(false);
		// Cycle mode needs the cycle system on and a custom cycle list on the current scenario;
		// otherwise it falls back to the basic panel and cyclePanelOn stays false.
		if (!CyclesManager.CycleSystemOn ||
		    GlobalDataContainer.It.scenarioController.currentScenario.CustomCyclesList == null)
		{
			SetBasicUIPanel();
			return;
		}

		cyclePanelOn = true;
		backgroundImage.sprite = biggerBackground;
		backgroundImage.SetNativeSize();
		extendedOverlay.Show();
		buildingsTransform.anchoredPosition = new Vector2(buildingsTransform.anchoredPosition.x,
			standarddBuildingsYPosition);
	}
	
	public void SetCategorizationUIPanelIfCategoryButtons()
	{
		// With no active category buttons, nothing changes and the panel keeps its current layout.
		if (activeCategoryButtons.Count > 0)
		{
			categoriesParent.gameObject.SetActive(true);
			backgroundImage.sprite = biggerBackground;
			backgroundImage.SetNativeSize();
			buildingsTransform.anchoredPosition = new Vector2(buildingsTransform.anchoredPosition.x,
				categoryShownBuildingsYPosition);
		}
		 
	}

	private void setTipWindowForBuildings()
	{
		foreach (var VARIABLE in buildingsVisual)
		{
			VARIABLE.tipWindow = tipWindow;
		}
	}

	private void initLocalization()
	{
		_AllHoverHeaderLocalizedText.updateText();
		_AllHoverDescriptionLocalizedText.updateText();
	}

	public void onCategoryChanged(ConstructionsManager.ConstructionCategory newCategory)
	{
		tipWindow.disableObject();
		updateHeaderLayoutGroup();
		updateSelectedCategoryDependingOnNumberOfCategories();
		
		if (cyclePanelOn)
		{
			// lastCategory must be set before SetCyclesBuilding, which uses it to decide where to
			// store the index. FOOD and DRINK each restore their remembered cycle button, and any
			// other category starts at button 0.
			lastCategory = newCategory;
			if (newCategory == ConstructionsManager.ConstructionCategory.FOOD)
			{
				SetCyclesBuilding(lastFoodCycle);
			}
			else if (newCategory == ConstructionsManager.ConstructionCategory.DRINK)
			{
				SetCyclesBuilding(lastDrinkCycle);
			}
			else
			{
				SetCyclesBuilding(0);
			}


		}

		// The header is rebuilt once above and again after 0.04 seconds. Invoke finds the method
		// by its name, so renaming updateHeaderLayoutGroup breaks this call without a compile
		// error.
		Invoke("updateHeaderLayoutGroup", 0.04f);
		tipWindow.gameObject.SetActive(false);
	}
	

	private void updateSelectedCategoryDependingOnNumberOfCategories()
	{
		// Checks the default toggle without firing its change event. Only the zero-button case
		// hides the category strip; with one or more buttons it stays as it is.
		defaultToggle?.SetIsOnWithoutNotify(true);
		if (activeCategoryButtons.Count <= 1)
		{
			if (activeCategoryButtons.Count == 0)
			{
				categoriesParent.gameObject.SetActive(false);
			}
		}
	}

	public void updateHeaderLayoutGroup()
	{
		if (headerLayoutGroup != null)
		{
			LayoutRebuilder.ForceRebuildLayoutImmediate(headerLayoutGroup);
		}
	}
	

    public void onHoverAll(Vector2 pos)
    {
	    _AllHoverHeaderLocalizedText.updateText();
	    _AllHoverDescriptionLocalizedText.updateText();
	    // Both localized texts are refreshed before being read, and the tip is shown at pos
	    // shifted by getPercOffset(-0.015, 0.015).
	    string hText = _AllHoverHeaderLocalizedText.getText();
	    string dText = _AllHoverDescriptionLocalizedText.getText();
	    
	    
	    tipWindow.showStandardTipWindow(pos + tipWindow.getPercOffset(-0.015f, 0.015f),hText,dText);

    }

    public void onHoverEnd()
    {
	    tipWindow.disableObject();
    }

    public void hideConstructVisuals()
	{
		interactionController.onTrySelectAction(mapActionType);
	}
	

	// Update is called once per frame
	void Update()
	{
		
		scrollLockTime -= Time.deltaTime;
		

	}

	private void Awake()
	{
		// Links each category button to this panel and collapses it, then hides them all;
		// SetAvailableCategories later shows only those that match the buildings.
		CyclesManager.CreateAllCycles();
		setCategorizationsBuildingPanel();
		setCategorizationButtonsStatus(false);
	}

	private void setCategorizationButtonsStatus(bool status)
	{
		foreach (BuildingPanelCategoryButton VARIABLE in categorizationButtons)
		{
			VARIABLE.gameObject.SetActive(status);
		}
	}

	private void setCategorizationsBuildingPanel()
	{
		foreach (BuildingPanelCategoryButton VARIABLE in categorizationButtons)
		{
			VARIABLE.BuildingPanel = this;
			VARIABLE.handleButtonExpansion(false);
		}
	}


	public void setUpDown()
	{
		if (!cyclePanelOn)
		{
			// Float division sets the last page. For 9 groups and 4 per page the limit is 9/4 - 1
			// = 1.25, so pages 0 to 2 are reachable and the arrow hides on page 2. For 8 groups
			// the limit is exactly 1, so it hides on page 1. onScrollUp uses the same limit, so
			// the arrow and the guard agree.
			if (scrollIndex >= (float) currentBuildings.Count / maxBuildings - 1f)
			{
				downImage.sprite = downEnd;
				downImage.enabled = false;
			}
			else
			{
				downImage.sprite = downActive;
				downImage.enabled = true;
			}

			if (scrollIndex <= 0)
			{
				upImage.sprite = upEnd;
				upImage.enabled = false;
			}
			else
			{
				upImage.sprite = upActive;
				upImage.enabled = true;
			}
		}
		else
		{
			// In cycle mode the range is the overlay's active cycle buttons, from 0 to
			// GetActiveButttonsCount() - 1.
			if (currentButtonIndex >= extendedOverlay.GetActiveButttonsCount() - 1)
			{
				downImage.sprite = downEnd;
				downImage.enabled = false;
			}
			else
			{
				downImage.sprite = downActive;
				downImage.enabled = true;
			}

			if (currentButtonIndex <= 0)
			{
				upImage.sprite = upEnd;
				upImage.enabled = false;
			}
			else
			{
				upImage.sprite = upActive;
				upImage.enabled = true;
			}
		}
	}

	private void initFontSettings()
	{
		// Without a settings asset the buttons keep their own fonts; otherwise every value text of
		// every building button gets the configured font family and size.
		if (resourcesFontSettings == null)
		{
			return;
		}

		foreach (BuildingButton VARIABLE in buildingsVisual)
		{
			foreach (TextMeshProUGUI VARIABLE2 in VARIABLE.values)
			{
				VARIABLE2.font = resourcesFontSettings.newFontFamily;
				VARIABLE2.fontSize = resourcesFontSettings.newSize;
			}
		}
	}

	public void setTitle(string title)
	{
		categoryTitle.text = title;
	}

	public void setCategoryDesc(string descCat)
	{
		categoryDesc.text = descCat;
	}


	/// <summary>
	/// Wheel up calls this, and it moves toward the start. The guard checks only the index of the
	/// active mode, but both indexes are decremented. In cycle mode SetCyclesBuilding then resets
	/// scrollIndex to 0 and the page text ends up as currentButtonIndex + 1.
	/// </summary>
	public void onScrollDown()
	{
		if (cyclePanelOn)
		{
			if (currentButtonIndex <= 0)
			{
				return;
			}
		}
		else if(scrollIndex <= 0)
		{
			return;
		}

		scrollIndex--;
		currentButtonIndex--;
		// This shows the page number in standard mode; in cycle mode the call below overwrites it.
		setPageeNumberFromIndex(scrollIndex);
		setUpDown();
		if (cyclePanelOn)
		{
			currentCycleIndex = 0;
			SetCyclesBuilding(currentButtonIndex);
			setPageeNumberFromIndex(currentButtonIndex);

		}
		else
		{
			setStandardBuildingsForCurrent();
		}
	}

	private bool isFirstPage()
	{
		return maxPages - scrollIndex == 1;
	}
	
	private bool isLastPage()
	{
		return maxPages - scrollIndex == currentLastPage();
	}

	/// <summary>
	/// Mirrors onScrollDown in the direction of the end: wheel down, or a zero wheel value, lands
	/// here.
	/// </summary>
	public void onScrollUp()
	{
		if (cyclePanelOn)
		{
			if (currentButtonIndex >= extendedOverlay.GetActiveButttonsCount() - 1)
			{
				return;
			}
		}
		else if (scrollIndex >= (float) currentBuildings.Count / maxBuildings - 1f)
		{
			return;
		}
		scrollIndex++;
		currentButtonIndex++;
		setPageeNumberFromIndex(scrollIndex);
		setUpDown();
		if (cyclePanelOn)
		{
			currentCycleIndex = 0;
			SetCyclesBuilding(currentButtonIndex);
			setPageeNumberFromIndex(currentButtonIndex);
		}
		else
		{
			setStandardBuildingsForCurrent();
		}
	}

	private void setStandardBuildingsForCurrent()
	{
		// Clears the four slots, then walks the groups of page scrollIndex. For example,
		// scrollIndex 2 with maxBuildings 4 reads groups 8 to 11; with 9 groups only group 8
		// exists, so slot 0 is filled and slots 1 to 3 stay reset. A group whose constructions are
		// all null takes no slot, so later groups move up.
		for (int j = 0; j < 4; j++)
		{
			buildingsVisual[j].reset();
		}

		int visIndex = 0;

		for (int i = scrollIndex * maxBuildings; i < scrollIndex * maxBuildings + 4; i++)
		{
			if (i < currentBuildings.Count)
			{
				// Each level group takes one visual button, as on the first page; it is placed once
				// its first non-null construction is found.
				for (int j = 0; j < currentBuildings[i].constructions.Length; j++)
				{
					if (currentBuildings[i].constructions[j] != null)
					{
						
						
						// Only the first non-null construction of the group is checked against the
						// newly researched list.
						if (researchNotificationController.NewlyResearchedConstruction.Contains(
							currentBuildings[i].constructions[j] as BaseConstruction))
						{
							buildingsVisual[visIndex].TurnOnRecentlyResearchedPanel();
						}
						buildingsVisual[visIndex].set(currentBuildings[i]);
						visIndex++;
						break;
					}
				}
			}
		}
		
		// Runs after filling, so the constructions now on screen are passed to
		// removeNewlyResearchedConstruction.
		checkResearchNotificationBuildings();
	}

	public void setPageeNumberFromIndex(int index)
	{
		// Displays a one-based number: index 0 shows 1.
		cardIndexText.text = (index + 1).ToString();
	}
	
	public  int getPage( int itemsCount,int itemsOnPage)
	{
		// Integer ceiling division gives the page count: 9 items at 4 per page gives 1 + 8/4 = 3,
		// and 8 items gives 1 + 7/4 = 2. For 0 items, C# truncates (-1)/4 to 0, so the result is
		// 1.
		return 1 + (itemsCount - 1) / itemsOnPage;
	}

	public  int currentLastPage()
	{
		return getPage(lastRefreshBuildingsCount, itemsPerPage);
	}

	public void setPageText(int index)
	{
		cardIndexText.text = (maxPages - scrollIndex).ToString();
	}

	public void PlayAnimationForChosenBuilding(BaseConstruction construction,
	                                           UIAnimationPlayer uIAnimationPlayer)
	{
		// Matches on the first construction of each button's group and animates only the first
		// matching button that has an Image; the player is kept in _UI_AnimationPlayer.
		foreach (BuildingButton VARIABLE in buildingsVisual)
		{
			if (VARIABLE.selectedConstruction.constructions[0] == construction)
			{
				if (VARIABLE.TryGetComponent(out Image buildingButtonImage))
				{
					_UI_AnimationPlayer = uIAnimationPlayer;
					uIAnimationPlayer.TargetImage = buildingButtonImage;
					uIAnimationPlayer.stopAnimEffect.transform = buildingButtonImage.transform as RectTransform;
					uIAnimationPlayer.PlayAnimation();
					return;
				}
			}
		}
	}

	public UIAnimationPlayer _UI_AnimationPlayer;

	public void setBuildings(List<ConstructionsHolder.ConstructionLevelGroup> buildings)
	{
		scrollIndex = 0;
		currentBuildings = buildings;
		// A normalizedPosition of (0, 1) puts the ScrollRect at its top-left.
		scrollRect.normalizedPosition = new Vector2(0, 1);
		lastRefreshBuildingsCount = buildings.Count;
		// The cycles manager gets the same list, and the overlay's cycle buttons are rebuilt from
		// it at the end of this method.
		CyclesManager.SetCurrentBuildings(buildings);
		currentCycleIndex = 0;
		setPageeNumberFromIndex(currentCycleIndex);
		setUpDown();

		// Every button is cleared and given the shared tip window, including its SpecificManager,
		// before refilling.
		foreach (BuildingButton VARIABLE in buildingsVisual)
		{
			VARIABLE.reset();
			VARIABLE.SpecificManager.tipWindow = tipWindow;
			VARIABLE.tipWindow = tipWindow;
		}
		// Fills only the first page and stops at the shorter of the list and the visual array.
		// Unlike setStandardBuildingsForCurrent, no group is skipped here, so group i always goes
		// to slot i.
		for (int i = 0; i < maxBuildings; i++)
		{
			if (i >= buildings.Count)
			{
				break;
			}

			if (i >= buildingsVisual.Length)
			{
				Debug.Log("Error");
				break;
			}

			buildingsVisual[i].set(buildings[i]);

			// The research check here uses the button's Construct after set, not the group's own
			// construction.
			if (researchNotificationController.NewlyResearchedConstruction.Contains(
				buildingsVisual[i].Construct as BaseConstruction))
			{
				buildingsVisual[i].TurnOnRecentlyResearchedPanel();
			}
		}

		foreach (var buildingButton in buildingsVisual)	
		{
			if (GlobalDataContainer.It.LockedBuildingsManager.CheckIfIsLocked(buildingButton.Construct))
			{
				Debug.Log("Locking building: " + buildingButton.Construct.name); 
				buildingButton.DisplayLockedLabel();
			}
		}
		
		// Overlay cycle buttons are rebuilt from the unique resources of the new list, so later
		// SetCyclesBuilding calls index into this set.
		extendedOverlay.SetCycleButtons(CyclesManager.GetUniqueResourcesForCurrent());

		checkResearchNotificationBuildings();
	}

	public void categorizeBuildingsByCategory(BuildingCategory.Category category)
	{
		// Filters buildingsCached, not the list on screen; a category with no buildings leaves the
		// current list unchanged.
		var dict = categorizeBuildingsByCategory(buildingsCached);
		if (dict.ContainsKey(category))
		{
			setBuildings(dict[category]);
		}
	}

	public void SetBuildingsWithNoFilter()
	{
		setBuildings(buildingsCached);
	}

	public void SetAvailableCategories(List<BuildingCategory.Category> categories)
	{
		// Hides and collapses every button first, then shows the first button whose category
		// matches each listed value. Values with no button are ignored and do not count as active.
		activeCategoryButtons.Clear();
		foreach (BuildingPanelCategoryButton b in categorizationButtons)
		{
			b.gameObject.SetActive(false);
			b.handleButtonExpansion(false);
		}

		var actives = 0;
		
		foreach (var type in categories)
		{
			var buttonIndex = categorizationButtons.FindIndex(button => button.Category.Cat == type);
			if (buttonIndex >= 0)
			{
				categorizationButtons[buttonIndex].gameObject.SetActive(true);
				activeCategoryButtons.Add(categorizationButtons[buttonIndex]);
				actives++;
			}
		}

		// The default toggle is visible only while at least one category button is.
		if (actives <= 0)
		{
			defaultToggle?.gameObject.SetActive(false);
		}
		else
		{
			defaultToggle.gameObject.SetActive(true);
		}
		updateHeaderLayoutGroup();
		SetCategorizationUIPanelIfCategoryButtons();
	}
	
	public void SetAvailableCategories(List<ConstructionsHolder.ConstructionLevelGroup> buildings)
	{
		SetAvailableCategories(getTypes(buildings));
		updateSelectedCategoryDependingOnNumberOfCategories();
	}

	public Dictionary<BuildingType.Type, List<ConstructionsHolder.ConstructionLevelGroup>>
	categorizeBuildings(List<ConstructionsHolder.ConstructionLevelGroup> buildings)
	{
		// Groups level groups by the type of each non-null construction. A group is added once per
		// matching construction, so a group with two constructions of one type appears twice in
		// that type's list. Only levelDict is returned.
		Dictionary<BuildingType.Type, List<SpriteConstruction>> dict =
			new Dictionary<BuildingType.Type, List<SpriteConstruction>>();
		Dictionary<BuildingType.Type, List<ConstructionsHolder.ConstructionLevelGroup>>
			levelDict =
				new Dictionary<BuildingType.Type, List<ConstructionsHolder.ConstructionLevelGroup>>();

		foreach (var level in buildings)
		{
			foreach (var construct in level.constructions)
			{
				if (construct == null)
				{
					continue;
				}

				if (dict.ContainsKey(construct.desc.constructionType))
				{
					dict[construct.desc.constructionType].Add((SpriteConstruction) construct);
					levelDict[construct.desc.constructionType].Add(level);
				}
				else
				{
					dict.Add(construct.desc.constructionType, new List<SpriteConstruction>() {construct});
					levelDict.Add(construct.desc.constructionType,
						new List<ConstructionsHolder.ConstructionLevelGroup>() {level});
				}
			}
		}

		return levelDict;
	}

	public Dictionary<BuildingCategory.Category, List<ConstructionsHolder.ConstructionLevelGroup>>
	categorizeBuildingsByCategory(List<ConstructionsHolder.ConstructionLevelGroup> buildings)
	{
		// Works like categorizeBuildings but is keyed by every entry in categoriesInBuildingPanel,
		// so a construction with several categories adds its group under each one. Visibility to
		// the player is not checked here.
		Dictionary<BuildingCategory.Category, List<SpriteConstruction>> dict =
			new Dictionary<BuildingCategory.Category, List<SpriteConstruction>>();
		Dictionary<BuildingCategory.Category, List<ConstructionsHolder.ConstructionLevelGroup>>
			levelDict =
				new Dictionary<BuildingCategory.Category, List<ConstructionsHolder.ConstructionLevelGroup>>();

		foreach (var level in buildings)
		{
			foreach (var construct in level.constructions)
			{
				if (construct == null)
				{
					continue;
				}

				for (int i = 0; i < construct.desc.categoriesInBuildingPanel.Count; i++)
				{
					if (dict.ContainsKey(construct.desc.categoriesInBuildingPanel[i].Cat))
					{
						dict[construct.desc.categoriesInBuildingPanel[i].Cat].Add((SpriteConstruction) construct);
						levelDict[construct.desc.categoriesInBuildingPanel[i].Cat].Add(level);
					}
					else
					{
						dict.Add(construct.desc.categoriesInBuildingPanel[i].Cat,
							new List<SpriteConstruction>() {construct});
						levelDict.Add(construct.desc.categoriesInBuildingPanel[i].Cat,
							new List<ConstructionsHolder.ConstructionLevelGroup>() {level});
					}
				}
			}
		}

		return levelDict;
	}

	public List<BuildingCategory.Category> getTypes(List<ConstructionsHolder.ConstructionLevelGroup> buildings)
	{
		// Collects distinct categories in first-seen order. The walk over a construction's
		// categories stops at the first one that cannot be shown to the player, so categories [A,
		// hidden B, C] yield only A, even if C is showable.
		List<BuildingCategory.Category> types = new List<BuildingCategory.Category>();
		foreach (var level in buildings)
		{
			foreach (var construct in level.constructions)
			{
				if (construct == null)
				{
					continue;
				}

				for (int i = 0; i < construct.desc.categoriesInBuildingPanel.Count; i++)
				{
					BuildingCategory.Category buildingCategory = construct.desc.categoriesInBuildingPanel[i].Cat;


					if (!construct.desc.categoriesInBuildingPanel[i].canBeShowedForPlayer())
					{
						break;
					}

					if (!types.Contains(buildingCategory))
					{
						types.Add(buildingCategory);
					}
				}
			}
		}

		return types;
	}


	public void showPanel()
	{
		// After closing BuildingPanel and opening it again, without the check below, the script would try to listen to the event twice
		if (gameObjectCached != null && gameObjectCached.activeInHierarchy)
		{
			GlobalDataContainer.It.inputSystem.Input.UI.ScrollWheel.performed -= OnScrollWheel;
		}

		SetActive(true);
		// The handler stays attached until hidePanel removes it.
		GlobalDataContainer.It.inputSystem.Input.UI.ScrollWheel.performed += OnScrollWheel;
		defaultToggle?.SetIsOnWithoutNotify(true);
	}


	public void hidePanel()
	{
		GlobalDataContainer.It.inputSystem.Input.UI.ScrollWheel.performed -= OnScrollWheel;
		SetActive(false);
	}

	void OnScrollWheel(InputAction.CallbackContext ctx)
	{
		if (isPointerOver && scrollLockTime < 0f)
		{
			// Positive y goes toward the start through onScrollDown; zero or negative y goes
			// toward the end through onScrollUp. The tip window is hidden after each accepted
			// step.
			if (ctx.ReadValue<Vector2>().y > 0)
			{
				onScrollDown();
			}
			else
			{
				onScrollUp();
			}

			scrollLockTime = 0.3f;
			tipWindow.gameObject.SetActive(false);
		}
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		isPointerOver = true;
	}

	
	public void OnPointerExit(PointerEventData eventData)
	{
		isPointerOver = false;
	}


	
	/// <summary>
	/// Editor context-menu helper: advances count, wraps it by the size of the cycle list kept in
	/// Start, and shows that cycle.
	/// </summary>
	[ContextMenu("Set next test Cycle")]
	private void setNextCycle()
	{
		count++;
		count %= cycles.Count;
		setTestCycle(count);
	}

	private void setTestCycle(int index)
	{
		// Places building i in slot i for as many buildings as the cycle has, with no
		// four-building window.
		for (int i = 0; i < buildingsVisual.Length; i++)
		{
			buildingsVisual[i].reset();
		}

		for (int i = 0; i < cycles[index].cycleBuildings.Count; i++)
		{
			if (researchNotificationController.NewlyResearchedConstruction.Contains(
				cycles[index].cycleBuildings[i]))
			{
				buildingsVisual[i].TurnOnRecentlyResearchedPanel();
			}

			buildingsVisual[i].set(cycles[index].cycleBuildings[i]);
		}
	}
	

	
	private List<BuildingProductionCycle> cycles;
	private BuildingProductionCycle currentSelectedCycle;
	
	private int count;

	


	/// <summary>
	/// The last cycle button chosen for each category, restored by onCategoryChanged; both start at
	/// 0.
	/// </summary>
	private int lastFoodCycle;
	private int lastDrinkCycle;
	private ConstructionsManager.ConstructionCategory lastCategory;

	/// <summary>
	/// The selected cycle button in the overlay; the scroll handlers step it and SetCyclesBuilding
	/// sets it.
	/// </summary>
	private int currentButtonIndex;
	/// <summary>
	/// Index into currentCycles; every path shown sets it back to 0.
	/// </summary>
	private int currentCycleIndex;
	public void SetCyclesBuilding(int buttonIndex)
	{
		currentButtonIndex = buttonIndex;
		currentCycleIndex = 0;
		scrollIndex = 0;
		setPageeNumberFromIndex(currentCycleIndex);
		// The overlay button is selected before updateCurrentCycles because that method reads the
		// overlay's chosen resource. Afterwards the arrows are refreshed, the page text shows
		// buttonIndex + 1, the index is stored under lastCategory, and the first cycle for the
		// resource is shown.
		extendedOverlay.SelectCycleByIndex(buttonIndex);
		updateCurrentCycles();
		setUpDown();
		setPageeNumberFromIndex(buttonIndex);
		if (lastCategory == ConstructionsManager.ConstructionCategory.FOOD)
		{
			lastFoodCycle = buttonIndex;
		}
		else if(lastCategory == ConstructionsManager.ConstructionCategory.DRINK)
		{
			lastDrinkCycle = buttonIndex;
		}
		setBuildingsFromCycle(currentCycleIndex);
	}

	private void updateCurrentCycles()
	{
		var res = CyclesManager.GetCyclesForCurrenntResource(extendedOverlay.GetCurrentChosenResource());
		currentCycles = res;
	}

	private void setBuildingsFromCycle(int index=0)
	{
		
		labelInfo.hideAll();
		for (int i = 0; i < 4; i++)
		{
			buildingsVisual[i].reset();
		}

		// An out-of-range index leaves the four slots cleared and the overlay and labels
		// unchanged.
		if (index >= currentCycles.Count || index < 0)
		{
			Debug.LogWarning("index scrolla cyklu poza zasiegiem");
			return;
		} 
		for (int i = 0; i < currentCycles[index].cycleBuildings.Count; i++)
		{
			// Only the last four buildings of a cycle are placed, and they go into slots 0 to 3, so
			// this shows at most four buttons.
			if (currentCycles[index].cycleBuildings.Count - i <= 4)
			{
				// For 6 buildings, Count - 4 is 2, so buildings 2 to 5 land in slots 0 to 3. For 3
				// buildings, Max(0, -1) is 0, so buildings 0 to 2 land in slots 0 to 2.
				int slot = i - Math.Max(0, currentCycles[index].cycleBuildings.Count - 4);
				if (researchNotificationController.NewlyResearchedConstruction.Contains(
					currentCycles[index].cycleBuildings[i]))
				{
					buildingsVisual[slot].TurnOnRecentlyResearchedPanel();
				}

				buildingsVisual[slot].set(currentCycles[index].cycleBuildings[i]);
				var category =
					labelInfo.findCategoryForBuilding(currentCycles[index].cycleBuildings[i]);
				var background = category.SlotSprite[slot % category.BackgroundSprites.Count];
				buildingsVisual[slot].setNameBackground(background);
			}

			
		}
		
		// The overlay and label info are updated only after the slots are filled.
		extendedOverlay.setCycle(currentCycles[index]);
		extendedOverlay.UpdateMissingBuildingsFromCurrent(true);
		labelInfo.setFromCycle(currentCycles[index]);

		checkResearchNotificationBuildings();
	}

	private void checkResearchNotificationBuildings()
	{
		updateCurrentCycles();
		// Slots to check: maxBuildings in standard mode, or in cycle mode the building count of
		// the current cycle capped at the number of visual buttons. Each construction on those
		// slots still in the newly researched list is passed to removeNewlyResearchedConstruction.
		int indexes = maxBuildings;
		if (cyclePanelOn)
		{
			if (currentCycles.Count <= 0)
			{
				currentCycles = CyclesManager.GetCyclesForCurrenntResource(extendedOverlay.GetCurrentChosenResource());
			}
			if (currentCycleIndex < currentCycles.Count)
			{
				indexes = Math.Min(currentCycles[currentCycleIndex].cycleBuildings.Count, buildingsVisual.Length);
			}
		}
		
		for (int i = 0; i < indexes; i++)
		{
			if (researchNotificationController.NewlyResearchedConstruction.Contains(buildingsVisual[i].Construct as BaseConstruction))
			{
				researchNotificationController.removeNewlyResearchedConstruction(buildingsVisual[i].Construct as BaseConstruction);
			}
		}
	}

	public void resetTogglegroups()
	{
		group.SetAllTogglesOff();
	}
	
}
