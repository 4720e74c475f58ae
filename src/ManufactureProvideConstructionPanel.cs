/*
 * Fills the info card of a building that provides one resource and manufactures another, with both
 * read from manufactureProvideType. SetParams runs the shared setup, then fills the provided slot
 * and the manufactured slot with one sprite each and shows effects and character slots.
 * productParser replaces the resource placeholders with the provided resource name and
 * productPerCycle. It replaces the product placeholders with the manufactured resource name and
 * productPerCycleManufactured. onStartHoverProduct uses index 0 to 3 for the provided resource and
 * any other index for the manufactured one.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ManufactureProvideConstructionPanel : BaseConstructionPanel
{
    public List<GameObject> _ProvidedResourcesSlots;
    public List<GameObject> _ManufacturedSlots;

    protected void Awake()
    {
        // Sets the inherited _type field to the MANUFACTURE_PROVIDE role.
        _type = BaseConstruction.BuildingRole.MANUFACTURE_PROVIDE;
    }

    public override void SetParams(SpriteConstruction buildingData, ResourcesData resources, ConstructionObject obj = null)
    {
        // The shared setup runs first, and the two slot groups are filled after it.
        base.SetParams(buildingData, resources, obj);

        List<Sprite> provided = getProvidedList(buildingData, resources);
        List<Sprite> manufactured = getManufacturedList(buildingData, resources);

        setSpritesForGameObjects(_ProvidedResourcesSlots, provided);
        setSpritesForGameObjects(_ManufacturedSlots, manufactured);
        setEffects(buildingData.productManagement.manufactureProvideType.effects);
        activateCharacterSlots(buildingData.maxCharsUsingObject);
        updateCharacters(obj, buildingData);

    }

    public override void updatePanel()
    {
        base.updatePanel();

        if (IsActiveInHierarchy())
        {
            // Runs only while the panel is active, using the building currently stored in
            // selectedBuilding.
            updateCharacters(selectedBuilding, selectedBuilding.construct);
            updateWarningPanel(selectedBuilding);
        }
    }

    private List<Sprite> getProvidedList(SpriteConstruction buildingData, ResourcesData resources)
    {
        List<Sprite> sprites = new List<Sprite>();

        // The provided list always holds exactly one sprite, the one for
        // manufactureProvideType.resourceType.
        Sprite producedSprite1 = resources.getSprite(buildingData.productManagement.manufactureProvideType.resourceType);

        sprites.Add(producedSprite1);
        return sprites;
    }

    private List<Sprite> getManufacturedList(SpriteConstruction buildingData, ResourcesData resources)
    {
        List<Sprite> sprites = new List<Sprite>();
        // The manufactured resource comes from resourceTypeManufacture, which is a separate field
        // from the provided resourceType.
        Sprite createdSprite = resources.getSprite(buildingData.productManagement.manufactureProvideType.resourceTypeManufacture);

        sprites.Add(createdSprite);

        return sprites;
    }

    protected override string productParser(string textToParse)
    {
        string newText = textToParse;

        // Resource placeholders are replaced first, then product placeholders, each on the output
        // of the step before.
        newText = parseResourcesProductsElements(newText);
        newText = parseProductedProductsElements(newText);

        return newText;
    }

    private string parseResourcesProductsElements(string stringToParse)
    {
        StringBuilder stringBuilder = new StringBuilder(stringToParse);
        string resourceName1 = resData.getResourceName(selectedBuilding.construct.productManagement.manufactureProvideType.resourceType);

        // With prefix R, "${R1}" becomes the provided resource name and "${Rv1}" becomes
        // productPerCycle as lowercase text. Only placeholders numbered 1 are handled.
        stringBuilder.Replace("${" + resourceStringToParseUsed + "1}", resourceName1).Replace(
            "${" + resourceStringToParseUsed + "v1}", selectedBuilding.construct.productManagement.manufactureProvideType.productPerCycle.ToString().ToLower());
        return stringBuilder.ToString();
    }

    protected override string parseProductedProductsElements(string stringToParse)
    {
        StringBuilder stringBuilder = new StringBuilder(stringToParse);
        string resourceName = resData.getResourceName(selectedBuilding.construct.productManagement.manufactureProvideType.resourceTypeManufacture);

        // This mirrors the resource step but uses the product prefix, the manufactured resource
        // name and productPerCycleManufactured.
        stringBuilder.Replace("${" + productStringToParseUsed + "1}", resourceName).Replace(
            "${" + productStringToParseUsed + "v1}", selectedBuilding.construct.productManagement.manufactureProvideType.productPerCycleManufactured.ToString().ToLower());

        return stringBuilder.ToString();
    }

    
    public override void onStartHoverProduct(Vector2 p, int index)
    {
        var type = _Type; //stupid static analyzer
        var desc = selectedBuilding.construct.productManagement.productLocalizationDescriptionCategories[index];
        ResourceType resourceType;
        float amount;
        string countText = "";
        // Indexes 0 to 3 all show the same single provided resource with productPerCycle and the
        // "using" text. Index 4 and above show the manufactured resource with
        // productPerCycleManufactured and the "produce" text.
        if (index < 4)
        {
            resourceType = selectedBuilding.construct.productManagement.manufactureProvideType.resourceType;
            amount = selectedBuilding.construct.productManagement.manufactureProvideType.productPerCycle;
            countText = GlobalDataContainer.It.localizationHandler.productHoverUsingProduce.getText();
        } else
        {
            resourceType = selectedBuilding.construct.productManagement.manufactureProvideType.resourceTypeManufacture;
            amount = selectedBuilding.construct.productManagement.manufactureProvideType.productPerCycleManufactured;
            countText = GlobalDataContainer.It.localizationHandler.productHoverProduce.getText();
        }
        string product = resData.getResourceName(resourceType);
        string productGenitive = resData.getResourceNameGenitive(resourceType);
        tipWindow.setTitle(product, data.tipWindowHeaderColor);
        // The tooltip body comes from the count text, the genitive name and the amount. It is then
        // reset, shown and placed at a small offset from the pointer.
        string descArgument = parseProductDescription(countText, productGenitive, amount);
        tipWindow.setDesc(descArgument, data.tipWindowTextColor);
        tipWindow.resetParams();
        tipWindow.SetActive(true);
        setTapWindowPos(p + getPercOffset(-0.015f, 0.015f));
    }

    
}
