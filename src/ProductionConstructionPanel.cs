/*
 * Fills the info card of a production building from productionType: sprites of the consumed
 * resources and the single output go into their slots, and the output sprite also goes to the
 * overall bonus display. updatePanel runs the shared refresh and then the warning panel.
 * productParser fills input placeholders through the shared helper, then replaces output
 * placeholders with the output name and productPerCycle. onStartHoverProduct shows an input for
 * indexes 0 to 3 and the output for any other index.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ProductionConstructionPanel : BaseConstructionPanel
{
    [Header("Production specific")]
    public List<GameObject> _ResourcesForProductionSlots;
    public List<GameObject> _ManufacturedProductsSlot;

    protected virtual void Awake()
    {
        // Sets the inherited _type field to the PRODUCTION role.
        _type = BaseConstruction.BuildingRole.PRODUCTION;
    }

    public override void updatePanel()
    {
        base.updatePanel();
        // Unlike the manufacture panels, the warning update does not check whether the panel is
        // active.
        updateWarningPanel(selectedBuilding);

    }

    public override void SetParams(SpriteConstruction buildingData, ResourcesData resources, ConstructionObject obj = null)
    {

        base.SetParams(buildingData, resources, obj);

        List<Sprite> neededResources = getNeededResourcesList(buildingData, resources);

        List<Sprite> productList = getProductList(buildingData, resources);

        setSpritesForGameObjects(_ResourcesForProductionSlots, neededResources);
        setSpritesForGameObjects(_ManufacturedProductsSlot, productList);
        // getProductList always returns one sprite, so index 0 is always present.
        setOverallBonusSkillOrProduct(productList[0]);
    }


    /// <summary>
    /// Returns the production output sprite as a one-element list.
    /// </summary>
    private List<Sprite> getSpriteList(SpriteConstruction buildingData, ResourcesData resources)
    {
        Sprite productSprite = resources.getSprite(buildingData.productManagement.productionType.resourceType);

        return new List<Sprite>() { productSprite };
    }

    private void setProductionOverallText(int amount)
    {
        // Labels the base amount with localized text and a colon. The value becomes the amount per
        // cycle, so 3 gives "3/" followed by the localized cycle word.
        baseAmountText.text = GlobalDataContainer.It.localizationHandler.baseAmountText.getText() + ":";
        baseAmountValueText.text = amount + "/" + GlobalDataContainer.It.localizationHandler.cycleLocalizedText.getText();
    }

    private List<Sprite> getNeededResourcesList(SpriteConstruction buildingData, ResourcesData resources)
    {
        ConstructionProduct.UsedProduct[] neededProductTypes = buildingData.productManagement.productionType.usedProductsForCreation;

        List<Sprite> sprites = new List<Sprite>();
        // Null input entries are skipped, so the sprite list can be shorter than the configured
        // array.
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
        Sprite productSprite = resources.getSprite(buildingData.productManagement.productionType.resourceType);
        return new List<Sprite>() { productSprite };
    }

    protected override string productParser(string textToParse)
    {


        string newText = textToParse;

        ConstructionProduct.ProductionType buildingMaterialData = selectedBuilding.construct.productManagement.productionType;

        // Input placeholders are replaced before the output ones, and each step works on the text
        // from the step before.
        newText = parseResourcesElements(buildingMaterialData.usedProductsForCreation, newText);
        newText = parseProductedProductsElements(newText);

        return newText;
    }

    protected override string parseProductedProductsElements(string stringToParse)
    {
        StringBuilder stringBuilder = new StringBuilder(stringToParse);
        string resourceName = resData.getResourceName(selectedBuilding.construct.productManagement.productionType.resourceType);

        // With prefix P, "${P1}" becomes the output name and "${Pv1}" becomes productPerCycle as
        // lowercase text. Only the placeholders numbered 1 are handled.
        stringBuilder.Replace("${" + productStringToParseUsed + "1}", resourceName).Replace(
            "${" + productStringToParseUsed + "v1}", selectedBuilding.construct.productManagement.productionType.productPerCycle.ToString().ToLower());

        return stringBuilder.ToString(); ;
    }

    
    public override void onStartHoverProduct(Vector2 p, int index)
    {
        var type = _Type; //stupid static analyzer
        ResourceType resourceType;
        float amount;
        string countText = "";
        // Indexes 0 to 3 select that input and its costPerCycle with the "using" text. Any other
        // index selects the output and its productPerCycle with the "produce" text.
        if (index < 4)
        {
            resourceType = selectedBuilding.construct.productManagement.productionType.usedProductsForCreation[index].resourceType;
            amount = selectedBuilding.construct.productManagement.productionType.usedProductsForCreation[index].costPerCycle;
            countText = GlobalDataContainer.It.localizationHandler.productHoverUsingProduce.getText();
        } else
        {
            resourceType = selectedBuilding.construct.productManagement.productionType.resourceType;
            amount = selectedBuilding.construct.productManagement.productionType.productPerCycle;
            countText = GlobalDataContainer.It.localizationHandler.productHoverProduce.getText();
            
        }
        string product = resData.getResourceName(resourceType);
        string productGenitive = resData.getResourceNameGenitive(resourceType);
        tipWindow.setTitle(product, data.tipWindowHeaderColor);
        // The description combines the count text, the genitive resource name and the amount.
        string descArgument = parseProductDescription(countText, productGenitive, amount);

        tipWindow.setDesc(descArgument, data.tipWindowTextColor);
        tipWindow.resetParams();
        tipWindow.SetActive(true);
        // The tooltip is placed at the pointer, shifted by a small screen-percentage offset.
        setTapWindowPos(p+getPercOffset(-0.015f, 0.015f));
    }

}
