/*
 * Fills the construction card for a building whose role is PROVIDE, using the building's
 * provideType settings instead of a production setup. SetParams runs the base setup and then adds
 * the provided resource's icon, its single effect and the character slots. updatePanel keeps the
 * occupants and warnings current while the card is visible. The placeholder and hover methods read
 * selectedBuilding and resData, so they depend on SetParams having run first. The description
 * parser is overridden so that a zero amount leaves no number in the tooltip.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProvideConstructionPanel : BaseConstructionPanel
{
    [Header("Provide specific")]
    public List<GameObject> ProvidedResourcesSlots;

    /// <summary>
    /// The PROVIDE role is set in Awake so it is ready before any later code reads _Type.
    /// </summary>
    protected virtual void Awake()
    {
        _type = BaseConstruction.BuildingRole.PROVIDE;
    }

    public override void SetParams(SpriteConstruction buildingData, ResourcesData resources, ConstructionObject obj = null)
    {
        // Shared card fields are filled by the base call before the provide-specific parts are
        // added.
        base.SetParams(buildingData, resources, obj);

        List<Sprite> sprites = getSpriteList(buildingData, resources);
        setSpritesForGameObjects(ProvidedResourcesSlots, sprites);

        // provideType carries a single effect field, unlike the effects collection used by the
        // other roles.
        setEffects(buildingData.productManagement.provideType.effect);
        activateCharacterSlots(buildingData.maxCharsUsingObject);
        updateCharacters(obj, buildingData);
    }

    public override void updatePanel()
    {
        base.updatePanel();

        // The refresh touches selectedBuilding, so it only runs while the card is active in the
        // hierarchy.
        if (IsActiveInHierarchy())
        {
            updateCharacters(selectedBuilding, selectedBuilding.construct);
            updateWarningPanel(selectedBuilding);
        }
    }

    /// <summary>
    /// Returns a one-element list holding the icon of provideType.resourceType.
    /// </summary>
    private List<Sprite> getSpriteList(SpriteConstruction buildingData, ResourcesData resources)
    {
        Sprite productSprite = resources.getSprite(buildingData.productManagement.provideType.resourceType);
        return new List<Sprite>() { { productSprite } };
    }

    protected override string productParser(string textToParse)
    {
        string productParsed = textToParse;
        productParsed = parseProductedProductsElements(productParsed);

        return productParsed;
    }

    /// <summary>
    /// Puts the resource name into the placeholder ending in "1" and the lowercased
    /// provideType.productPerCycle into the one ending in "v1". Every occurrence of each is
    /// replaced.
    /// </summary>
    protected override string parseProductedProductsElements(string stringToParse)
    {
        System.Text.StringBuilder strUI = new System.Text.StringBuilder(stringToParse);

        string productNameToInsert = resData.getResourceName(selectedBuilding.construct.productManagement.provideType.resourceType);

        strUI.Replace("${" + productStringToParseUsed + "1}", productNameToInsert)
            .Replace("${" + productStringToParseUsed + "v1}", selectedBuilding.construct.productManagement.provideType.productPerCycle.ToString().ToLower());

        return strUI.ToString();
    }

    /// <summary>
    /// The tooltip uses the productHoverUsingProvide template and, unlike the production card,
    /// fills it with the plain resource name rather than the genitive form.
    /// </summary>
    public override void onStartHoverProduct(Vector2 p, int index)
    {
        string typeToUse = _Type.ToString();
       
        ResourceType producedRes = selectedBuilding.construct.productManagement.provideType.resourceType;
        float productPerCycle = selectedBuilding.construct.productManagement.provideType.productPerCycle;
        string wholeDesc = GlobalDataContainer.It.localizationHandler.productHoverUsingProvide.getText();

        string resourceName = resData.getResourceName(producedRes);
        string nameForProducing = resData.getResourceNameGenitive(producedRes);
        tipWindow.setTitle(resourceName, data.tipWindowHeaderColor);
       

        string que = parseProductDescription(wholeDesc, resourceName, productPerCycle);

      

        tipWindow.setDesc(que, data.tipWindowTextColor);
        tipWindow.resetParams();

        tipWindow.SetActive(true);
        setTapWindowPos(p + getPercOffset(-0.015f, 0.015f));
    }

    /// <summary>
    /// A value of zero or less removes the ${value} token and only fills ${product}. For example,
    /// with value 0, "${product}: ${value}" becomes "Name: ". Positive values go to the base parser
    /// unchanged.
    /// </summary>
    protected override string parseProductDescription(string description, string resName, float value = 0)
    {
        if (value <= 0)
        {
            return description.Replace("${product}", resName).Replace("${value}", "");
        }
        else return base.parseProductDescription(description, resName, value);
    }
}
