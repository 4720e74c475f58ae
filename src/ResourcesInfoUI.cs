/*
 * Drives the resource panel. Awake registers localization for every resource row and group label
 * with the current language event and text document. Start subscribes set to the resources
 * controller's change event and calls it once with the current data, so the panel is filled before
 * the first change arrives. Each call to set refreshes every row and writes the drink, food and
 * ingredient category totals. Three collapsible sections toggle independently, and a hotkey
 * handler opens or closes them all together.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using ZalvaTor;

public class ResourcesInfoUI : MonoBehaviour
{
    /// <summary>
    /// The rows refreshed on every resource change, and the rows registered for localization in
    /// Awake.
    /// </summary>
    public List<ResourceUIElement> resourceElements = new List<ResourceUIElement>();
    public List<ObjectLocalizedText> localizedNames = new List<ObjectLocalizedText>();
    public List<ObjectLocalizedText> localizedResourceGroup = new List<ObjectLocalizedText>();


    [Header("Interactions")]
        public GameObject expandedFood;
        public GameObject expandedDrinks;
        public GameObject expandedIngredients;

        /// <summary>
        /// These flags mirror the expanded sections' active state. They stay accurate only while
        /// the sections are opened and closed through the methods below.
        /// </summary>
        private bool foodExpanded;
        private bool drinksExpanded;
        private bool ingredientsExpanded;

    [Header("Base")]
        public TextMeshProUGUI soilValue;
        public TextMeshProUGUI metalValue;
        public TextMeshProUGUI steelValue;
        public TextMeshProUGUI coalValue;
        public TextMeshProUGUI blueCrystals;
        public TextMeshProUGUI greenCrystals;
        public TextMeshProUGUI suffering;

    [Header("Crystals objects")]
        public GameObject blueCrystalsGO;
        public GameObject greenCrystalsGO;

    [Header("Ingredients")]
        public TextMeshProUGUI roots;
        public TextMeshProUGUI meat;
        public TextMeshProUGUI potatoes;
        public TextMeshProUGUI mushrooms;
        public TextMeshProUGUI excrement;
        public TextMeshProUGUI coffeeBeans;
        public TextMeshProUGUI steak;

    [Header("Food")]
        public TextMeshProUGUI gloop;
        public TextMeshProUGUI simpleMeal;
        public TextMeshProUGUI tastyMeal;
        public TextMeshProUGUI divineMeal;

    [Header("Drinks")]
        public TextMeshProUGUI dirtyWater;
        public TextMeshProUGUI water;
        public TextMeshProUGUI energyDrink;
        public TextMeshProUGUI rootBeer;
        public TextMeshProUGUI vodka;

    [Header("All Drinks&Food&& ingredients")]
        public TextMeshProUGUI foodAll;
        public TextMeshProUGUI drinksAll;
        public TextMeshProUGUI ingredientsAll;

    void Awake()
    {
        // initLocalization reads GlobalDataContainer.It and its settings directly, so both must
        // already exist when this Awake runs.
        initLocalization();
    }

    private void Start()
    {
        // Subscribes first, then pushes the current data, so the panel is never left empty while
        // waiting for a change event.
        GlobalDataContainer.It.resourcesControl.OnResourcesChanged += set;
        set(GlobalDataContainer.It.resourcesControl.resourceData);
    }

    private void OnDestroy()
    {
        // The handler is removed only while the container still exists.
        if (GlobalDataContainer.It != null)
            GlobalDataContainer.It.resourcesControl.OnResourcesChanged -= set;
    }

    void initLocalization()
    {
        //go through scriptable objects to register
        foreach (var resourceElement in resourceElements)
        {
            resourceElement.RegisterLocalization(GlobalDataContainer.It.mainSettings.language.languageChangedEvent, GlobalDataContainer.It.gameTexts);
        }
        foreach (var localizedResource in localizedResourceGroup)
        {
            localizedResource.registerEventStandalone(GlobalDataContainer.It.mainSettings.language.languageChangedEvent, GlobalDataContainer.It.gameTexts);
        }
    }
    
    /// <summary>
    /// Each click flips the flag and the section's active state together.
    /// </summary>
    public void foodButtonClicked()
    {
        if (foodExpanded)
        {
            foodExpanded = false;
            expandedFood.SetActive(false);
        }
        else
        {
            foodExpanded = true;
            expandedFood.SetActive(true);
        }
    }
    
    public void ingredientsButtonClicked()
    {
        if (ingredientsExpanded)
        {
            ingredientsExpanded = false;
            expandedIngredients.SetActive(false);
        }
        else
        {
            ingredientsExpanded = true;
            expandedIngredients.SetActive(true);
        }
    }
    
    public void drinksButtonClicked()
    {
        if (drinksExpanded)
        {
            drinksExpanded = false;
            expandedDrinks.SetActive(false);
        }
        else
        {
            drinksExpanded = true;
            expandedDrinks.SetActive(true);
        }
    }

    /// <summary>
    /// Closes all three only when all three are open, otherwise opens all. For example, with only
    /// food open, one press opens drinks and ingredients too.
    /// </summary>
    public void expandAllResourcesHotkeyPressed()
    {
        if (foodExpanded && drinksExpanded && ingredientsExpanded)
        {
            foodExpanded = false;
            expandedFood.SetActive(false);
            drinksExpanded = false;
            expandedDrinks.SetActive(false);
            ingredientsExpanded = false;
            expandedIngredients.SetActive(false);
        }
        else
        {
            foodExpanded = true;
            expandedFood.SetActive(true);
            drinksExpanded = true;
            expandedDrinks.SetActive(true);
            ingredientsExpanded = true;
            expandedIngredients.SetActive(true);
        }
    }

    public void updateValues()
    {
        for (var i = 0; i < resourceElements.Count; i++)
        {
            resourceElements[i].UpdateValues();
        }
    }
	
	/// <summary>
	/// Virtual so a subclass can change what is shown. The data argument feeds only the three
	/// totals, because each row reads its own value from its resource.
	/// </summary>
	protected virtual void set(ResourcesData data)
	{
		updateValues();
        // Each category total is turned into text with its default ToString formatting.
        var calculatedValueDrinkSum = data.CalculateCategorySum(Resource.ResourceCategory.Drink).ToString();
        var calculatedValueFoodSum = data.CalculateCategorySum(Resource.ResourceCategory.Food).ToString();
        var calculatedValueIngredientSum = data.CalculateCategorySum(Resource.ResourceCategory.Ingridient).ToString();

        drinksAll.text = calculatedValueDrinkSum;
        foodAll.text = calculatedValueFoodSum;
        ingredientsAll.text = calculatedValueIngredientSum;
    }
	
}
