/*
 * Fills the construction card for a building whose role is PRODUCTION_PROVIDE, using the
 * building's productionProvideType settings. SetParams runs the base setup and then adds the
 * produced resource's icon, effects and character slots. updatePanel refreshes the occupants and
 * the warning panel while the card is shown. The hover and placeholder methods turn localized
 * templates into text about the produced resource. They read selectedBuilding and resData, so they
 * rely on SetParams having run first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProductionProvideConstructionPanel : BaseConstructionPanel
{
    [Header("Production provide specific")]    
    public List<GameObject> ProvidedResourcesSlots;

    /// <summary>
    /// The role is set in Awake so that it is already in place when SetParams or the hover code
    /// later reads _Type.
    /// </summary>
    protected virtual void Awake()
    {
        _type = BaseConstruction.BuildingRole.PRODUCTION_PROVIDE;
    }

    public override void SetParams(SpriteConstruction buildingData, ResourcesData resources, ConstructionObject obj = null)
    {
        // The base setup runs first, so the shared card fields exist before the role-specific
        // slots, effects and characters are layered on top.
        base.SetParams(buildingData, resources, obj);
       
        // The list holds a single sprite, the produced resource's icon, and is matched against the
        // ProvidedResourcesSlots objects.
        List<Sprite> sprites = getSpriteList(buildingData, resources);
        setSpritesForGameObjects(ProvidedResourcesSlots, sprites);

        setEffects(buildingData.productManagement.productionProvideType.effects);
        activateCharacterSlots(buildingData.maxCharsUsingObject);
        updateCharacters(obj, buildingData);        
    }

    public override void updatePanel()
    {
        base.updatePanel();

        // selectedBuilding is dereferenced here, so this refresh is limited to a card that is
        // active in the hierarchy.
        if (IsActiveInHierarchy())
        {
            updateCharacters(selectedBuilding, selectedBuilding.construct);
            updateWarningPanel(selectedBuilding);
        }
    }
    /// <summary>
    /// Looks up the icon of productionProvideType.resourceType in the given ResourcesData and wraps
    /// it in a one-element list.
    /// </summary>
    private List<Sprite> getSpriteList(SpriteConstruction buildingData, ResourcesData resources)
    {
        Sprite productSprite = resources.getSprite(buildingData.productManagement.productionProvideType.resourceType);
        return new List<Sprite>() { { productSprite } };
    }

    /// <summary>
    /// Template text only goes through the produced-products placeholder pass; no other
    /// substitution is done here.
    /// </summary>
    protected override string productParser(string textToParse)
    {
        string productParsed = textToParse;
        productParsed = parseProductedProductsElements(productParsed);

        return productParsed;
    }

    /// <summary>
    /// Builds the hover tooltip. The title is the produced resource's name. The body is the
    /// productHoverProduce template, filled with the genitive form of the name and the per-cycle
    /// amount. The window is then shown at the pointer with a small percentage offset.
    /// </summary>
    public override void onStartHoverProduct(Vector2 p, int index)
    {
        string typeToUse = _Type.ToString();
        string name = selectedBuilding.construct.productManagement.productLocalizationDescriptionCategories[index];

        ResourceType producedRes = selectedBuilding.construct.productManagement.productionProvideType.resourceType;
        float productPerCycle = selectedBuilding.construct.productManagement.productionProvideType.productPerCycle;

        string resourceName = resData.getResourceName(producedRes);
        string shortDescription = selectedBuilding.construct.productManagement.productLocalizationDescriptionName[index];

        tipWindow.setTitle(resourceName, data.tipWindowHeaderColor);
        string nameForProducing = resData.getResourceNameGenitive(producedRes);

        string wholeDesc = GlobalDataContainer.It.localizationHandler.productHoverProduce.getText();
        // The genitive name is used here because the template's product slot reads as "production
        // of" the resource.
        string que = parseProductDescription(wholeDesc, nameForProducing, productPerCycle);

        tipWindow.setDesc(que, data.tipWindowTextColor);
        tipWindow.resetParams();

        tipWindow.SetActive(true);
        setTapWindowPos(p + getPercOffset(-0.015f, 0.015f));
    }
    /// <summary>
    /// Swaps two placeholders built from productStringToParseUsed. The one ending in "1" gets the
    /// resource name and the one ending in "v1" gets productPerCycle as lowercased text. For
    /// example, 2.5 becomes "2.5". StringBuilder.Replace swaps every occurrence and leaves other
    /// tokens untouched.
    /// </summary>
    protected override string parseProductedProductsElements(string stringToParse)
    {
        System.Text.StringBuilder strUI = new System.Text.StringBuilder(stringToParse);

        string productNameToInsert = resData.getResourceName(selectedBuilding.construct.productManagement.productionProvideType.resourceType);
        
        strUI.Replace("${" + productStringToParseUsed + "1}", productNameToInsert)
            .Replace("${" + productStringToParseUsed + "v1}", selectedBuilding.construct.productManagement.productionProvideType.productPerCycle.ToString().ToLower());

        return strUI.ToString();
    }
}
