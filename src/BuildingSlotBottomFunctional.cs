/*
 * Fills the functional bottom part of a building slot for the construction's current role. It
 * shows the amount per cycle, the cycle time in whole seconds, a seconds label and the type icon.
 * Localized labels are registered in Awake and refreshed on each setData call. The clock layout is
 * rebuilt right away and once more 0.04 s later.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class BuildingSlotBottomFunctional : BuildingSlotSwappableElement
{
    [SerializeField]
    private TextMeshProUGUI productPerCycleText;

    [SerializeField]
    private TextMeshProUGUI secText;

    [SerializeField]
    private TextMeshProUGUI cycleText;

    [SerializeField]
    private Image image;

    [SerializeField]
    private ObjectLocalizedText cycleDurationText;
    [SerializeField]
    private ObjectLocalizedText amountPerCycleText;

    [SerializeField]
    private RectTransform clockTransform;
    private void Awake()
    {
        cycleDurationText.registerEventStandalone();
        amountPerCycleText.registerEventStandalone();
    }

    public override void turnOn()
    {
        base.turnOn();
    }

    public override void setData(BaseConstruction construction)
    {
        cycleDurationText.updateText();
        amountPerCycleText.updateText();
        // The localized labels refresh even for a null construction; the other fields keep their
        // previous values.
        if(construction==null)
            return;
        ConstructionProduct.BaseType type = construction.productManagement.getType(construction.role);
        productPerCycleText.text = type.GetBaseValue().ToString();
        // One specific construction ID shows "X" in place of its base value.
        if (construction.constructionID == 1113)
        {
            productPerCycleText.text = "X";
        }
        secText.text = GlobalDataContainer.It.localizationHandler.secTimeText.getText();      
        // The "0" format drops the fraction, so 12.3 seconds shows as "12".
        cycleText.text = construction.productManagement.getCycleTime(construction.role).ToString("0");
        if (type.getManufaccturedResources() != null)
        {
            var res = construction.productManagement.getType(construction.role).getManufaccturedResources()[0];
            var re = GlobalDataContainer.It.resourcesControl.resourceData.findResource(res);
        }   
        image.sprite = construction.desc.iconBuildingPanel_BuildingType;



        if (clockTransform != null)
        {            
            UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(clockTransform); 
            UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(clockTransform);
        }
        // Invoke finds the method by its name string, so renaming rebuildClockImmediate breaks
        // this call without any compile error.
        Invoke("rebuildClockImmediate", 0.04f);
    }

    private void rebuildClockImmediate()
    {
        if (clockTransform != null)
        {
            UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(clockTransform);
            UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(clockTransform);
        }
    }


}
