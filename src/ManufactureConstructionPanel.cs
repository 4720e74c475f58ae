/*
 * Fills the info card of a manufacturing building: SetParams runs the shared setup, then puts
 * sprites of the consumed resources and the single output into their slots and shows effects,
 * character slots and the totals card. updatePanel refreshes characters and the warning panel
 * while the panel is active. productParser fills the description placeholders, first for the
 * inputs and then for the output. onStartHoverProduct builds a tooltip for the hovered slot, where
 * an index below 4 means an input and any other index means the output.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ManufactureConstructionPanel : BaseConstructionPanel
{
    [Header("Manufacture specific")]
    public List<GameObject> _ResourcesForProductionSlots;
    public List<GameObject> _ManufacturedProductsSlot;

    protected virtual void Awake()
    {
        // Sets the inherited _type field to the MANUFACTURE role.
        _type = BaseConstruction.BuildingRole.MANUFACTURE;
    }

    public override void SetParams(SpriteConstruction buildingData, ResourcesData resources, ConstructionObject obj = null)
    {
        base.SetParams(buildingData, resources, obj);

        // Null input entries are skipped, so this list can be shorter than the configured array.
        // For example, [A, null, B] gives two sprites.
        List<Sprite> neededResources = getNeededResourcesList(buildingData, resources);
        // The output is always one sprite. It goes through the same slot-filling call as the
        // inputs.
        List<Sprite> productList = getProductList(buildingData, resources);

        setSpritesForGameObjects(_ResourcesForProductionSlots, neededResources);
        setSpritesForGameObjects(_ManufacturedProductsSlot, productList);
        setEffects(buildingData.productManagement.manufactureType.effects);
        activateCharacterSlots(buildingData.maxCharsUsingObject);
        updateCharacters(obj, buildingData);
        // The totals card reads its values from the placed object passed in, not from the building
        // data.
        overallCard.updateValuesFrom(obj);
    }

    public override void updatePanel()
    {
        base.updatePanel();

        // Character and warning refreshes read selectedBuilding, and they run only while the panel
        // is active.
        if (IsActiveInHierarchy())
        {
            updateCharacters(selectedBuilding, selectedBuilding.construct);
            updateWarningPanel(selectedBuilding);
        }
    }

    private List<Sprite> getNeededResourcesList(SpriteConstruction buildingData, ResourcesData resources)
    {
        ConstructionProduct.UsedProduct[] neededProductTypes = buildingData.productManagement.manufactureType.usedProductsForCreation;
        
        List<Sprite> sprites = new List<Sprite>();
        for (int i = 0; i < neededProductTypes.Length; i++)
        {
            if (neededProductTypes[i] != null)
            {
                Sprite productSprite = resources.getSprite(neededProductTypes[i].resourceType);
                sprites.Add(productSprite);
            }
        }

        return sprites;
    }

    private List<Sprite> getProductList(SpriteConstruction buildingData, ResourcesData resources)
    {
        Sprite productSprite = resources.getSprite(buildingData.productManagement.manufactureType.resourceType);
        // Wraps the one output sprite in a list so it matches setSpritesForGameObjects.
        return new List<Sprite>() { productSprite };
    }

    protected override string productParser(string textToParse)
    {
        string newText = textToParse;

        ConstructionProduct.ManufactureType buildingMaterialData = selectedBuilding.construct.productManagement.manufactureType;

        // Input placeholders are replaced before the output placeholders, and each step works on
        // the text returned by the step before.
        newText = parseResourcesElements(buildingMaterialData.usedProductsForCreation, newText);
        newText = parseProductedProductsElements(newText);

        return newText;
    }

    protected override string parseProductedProductsElements(string stringToParse)
    {
        string resourceName = resData.getResourceName(selectedBuilding.construct.productManagement.manufactureType.resourceType);

        StringBuilder stringBuilder = new StringBuilder(stringToParse);

        // Only the first numbered output placeholders are handled. With prefix P, "${P1}" becomes
        // the output name and "${Pv1}" becomes productPerCycle as lowercase text.
        stringBuilder.Replace("${" + productStringToParseUsed + "1}", resourceName).Replace(
            "${" + productStringToParseUsed + "v1}", selectedBuilding.construct.productManagement.manufactureType.productPerCycle.ToString().ToLower());

        return stringBuilder.ToString();
    }
    public override void onStartHoverProduct(Vector2 p, int index)
    {
        var type = _Type; //stupid static analyzer
        float amount = 0;
        string countText = "";

        ResourceType resourceType;
        // Slot indexes 0 to 3 are read as input slots. Index 1 shows the second input and its
        // costPerCycle, while index 4 or higher shows the output and its productPerCycle, with the
        // matching localized "using" or "produce" text.
        if(index < 4)
        {
            resourceType = selectedBuilding.construct.productManagement.manufactureType.usedProductsForCreation[index].resourceType;
            amount = selectedBuilding.construct.productManagement.manufactureType.usedProductsForCreation[index].costPerCycle;
            countText = GlobalDataContainer.It.localizationHandler.productHoverUsingProduce.getText();
        }
        else
        {
            resourceType = selectedBuilding.construct.productManagement.manufactureType.resourceType;
            amount = selectedBuilding.construct.productManagement.manufactureType.productPerCycle;
            countText = GlobalDataContainer.It.localizationHandler.productHoverProduce.getText();
        }

        string product = resData.getResourceName(resourceType);
        string productGenitive = resData.getResourceNameGenitive(resourceType);
        tipWindow.setTitle(product, data.tipWindowHeaderColor);
        // The description is built from the count text, the genitive resource name and the
        // per-cycle amount.
        string descArgument = parseProductDescription(countText, productGenitive, amount);

        tipWindow.setDesc(descArgument, data.tipWindowTextColor);
        tipWindow.resetParams();
        tipWindow.SetActive(true);
        // The tooltip is placed at the pointer, shifted by a small screen-percentage offset.
        setTapWindowPos(p + getPercOffset(-0.015f, 0.015f));

    }
}
