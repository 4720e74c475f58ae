/*
 * Shows a building's production recipe: required resources with their cost per cycle, and produced
 * resources with the product type's base value. setData resets the slots, then fills them and
 * records the resolved resources and required costs in lists whose indices match the slot indices.
 * The hover handlers use those lists and the selected building to build a localized name and a
 * description from a template containing ${product} and ${value}. Provide-role buildings with no
 * produced resources show their building-type icon in the first produced slot.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BuildingSlotCenterSectionBoxProduction : BuildingSlotSwappableElement
{
    [SerializeField]
    private GameObject[] requiredSlots;

    [SerializeField]
    private Image[] requiredImages;
    [SerializeField]
    private TextMeshProUGUI[] requiredValuesTexts;
    [SerializeField]
    private GameObject[] producedSlots;

    [SerializeField]
    private Image[] producedImages;
    [SerializeField]
    private TextMeshProUGUI[] producedValues;

    /// <summary>
    /// Resolved resources in slot order; hover index i maps to entry i.
    /// </summary>
    List<Resource> requiredRes = new List<Resource>();
    List<Resource> producedRes = new List<Resource>();
    /// <summary>
    /// Cost per cycle for each required slot, or -1 where no matching value entry exists.
    /// </summary>
    List<float> requiredValuesforProduct = new List<float>();

    BaseConstruction selectedBuilding;

    EffectOnCharAction effectOnChar;
    public override void setData(BaseConstruction construction)
    {
        selectedBuilding = construction;
        reset();
        setResourcesImages(construction);
    }

    private void setResourcesImages(BaseConstruction construction)
    {
        // Cleared here rather than in reset, since this method is the one that fills it.
        requiredValuesforProduct.Clear();
        ConstructionProduct.BaseType baseType = construction.productManagement.getType(construction.role);
        ResourceType[] required = baseType.getRequiredResources();
        ConstructionProduct.UsedProduct[] requiredValues = baseType.getRequiredResourceValues();

        ResourceType[] produced = baseType.getManufaccturedResources();

        if (required != null)
        {
            for (int i = 0; i < required.Length; i++)
            {
                // Falls back to -1 when requiredValues is shorter than required: three required
                // resources with two costs show -1 in the third slot.
                int value = -1;
                if (i < requiredValues.Length)
                {
                    value = requiredValues[i].costPerCycle;
                }
                Resource res = GlobalDataContainer.It.resourcesControl.resourceData.findResource(required[i]);
                requiredRes.Add(res);
                requiredImages[i].sprite = res.GetSprite();
                requiredSlots[i].gameObject.SetActive(true);
                requiredValuesTexts[i].text = value.ToString("0");
                requiredValuesforProduct.Add(value);
            }
        }

        if (produced != null)
        {
            for (int i = 0; i < produced.Length; i++)
            {
                Resource res = GlobalDataContainer.It.resourcesControl.resourceData.findResource(produced[i]);
                producedRes.Add(res);
                producedImages[i].sprite = res.GetSprite();
                producedSlots[i].gameObject.SetActive(true);
                // Every produced slot shows the same base value of the product type.
                producedValues[i].text = baseType.GetBaseValue().ToString("0");
            }
        }
        else if (construction.role == BaseConstruction.BuildingRole.PROVIDE)
        {
            // A provide building with no product list reuses slot 0 for its building-type icon.
            producedImages[0].sprite = construction.desc.iconBuildingPanel_BuildingType;
            producedSlots[0].gameObject.SetActive(true);
            producedValues[0].text = baseType.GetBaseValue().ToString("0");
        }
    }

    /// <summary>
    /// Hides every slot; the slot arrays need at least as many entries as the image arrays.
    /// </summary>
    private void reset()
    {
        requiredRes.Clear();
        producedRes.Clear();
        for (int i = 0; i < requiredImages.Length; i++)
        {
            requiredSlots[i].SetActive(false);
        }


        for (int i = 0; i < producedImages.Length; i++)
        {
            producedSlots[i].SetActive(false);
        }
    }

    public void onRequiredResourcesHover(int index)
    {
        
    }
    /// <summary>
    /// Produced and required hovers differ only in which list and template the lookup helpers use.
    /// </summary>
    public void onProducedHover(Vector2 p, int index) {
        string desc = getHoverDescriptionFor(index);
        tipWindow.showStandardTipWindow(p - tipWindow.getPercOffset(-0.02f, -0.035f),
            getHoverNameFor(index, true), desc );
    }

    public void onRequiredResourcesHover(Vector2 p, int index) {
        string desc = getHoverDescriptionFor(index, false);
        tipWindow.showStandardTipWindow(p - tipWindow.getPercOffset(-0.02f, -0.035f),
            getHoverNameFor(index, false), desc);
    }

    /// <summary>
    /// For a provide-type building, a produced slot returns the improved effect's description
    /// directly. Otherwise the value, name and template come from the produced or required lists,
    /// and a PROVIDE role then swaps in the provide template while keeping that value and name.
    /// </summary>
    private string getHoverDescriptionFor(int index, bool produced = true) {
        ConstructionProduct.BaseType baseType = selectedBuilding.productManagement.getType(selectedBuilding.role);
        float value;
        string templateHeader = "";
        string originalName ="";
        if (selectedBuilding.isProvideType() && produced) {
            return baseType.getImprovedEffect().type.effectDescText.getText();
        }
        else if (produced) {
            value = baseType.GetBaseValue();
            originalName = producedRes[index].GetGenitive();
            templateHeader = GlobalDataContainer.It.localizationHandler.productHoverProduce.getText();
        }
        else {
            value = requiredValuesforProduct[index];
            templateHeader = GlobalDataContainer.It.localizationHandler.productHoverUsingProduce.getText();
            originalName = requiredRes[index].GetGenitive();
        }
        if (selectedBuilding.role == BaseConstruction.BuildingRole.PROVIDE) {
            templateHeader = GlobalDataContainer.It.localizationHandler.productHoverUsingProvide.getText();
        }

        return parseProductDescription(templateHeader, originalName, value);
    }

    /// <summary>
    /// The tip title is the improved effect's name for produced slots of provide-type buildings,
    /// and otherwise the resource name at index.
    /// </summary>
    private string getHoverNameFor(int index, bool produced) {
        if (produced && selectedBuilding.isProvideType()) {
            return selectedBuilding.productManagement.getType(selectedBuilding.role).getImprovedEffect().type.effectNameText.getText();
        }else if (produced) {
            return producedRes[index].NameText.getText();
        }
        else {
            return requiredRes[index].NameText.getText();
        }
    }

    /// <summary>
    /// Unlike the center box, the value is printed with no decimals.
    /// </summary>
    protected virtual string parseProductDescription(string description, string resName, float value = 0)
    {
        return description.Replace("${product}", resName).Replace("${value}", value.ToString("0"));
    }

    public void onHoverEnd() {
        tipWindow.gameObject.SetActive(false);
    }
}
