/*
 * Task asset that succeeds once the resources in res are enough to build constr, as judged by
 * res.canBuild with the construction's description. Its description takes the localized text and,
 * for each resource type the construction's cost requires, replaces that type's placeholder with
 * the current and required amounts. Placeholders for resource types with zero cost stay in the
 * text unchanged.
 */
using System;
using ZalvaTor;

using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/ToDoTasks/CollectTaskToDo")]
public class CollectTaskToDo : BaseTaskToDo
{
    public ResourcesData res;

    public BaseConstruction constr;

    public override TaskResult isTaskFinished()
    {
        if (res.canBuild(constr, constr.desc))
        {
            return TaskResult.SUCCESS;
        }
        return TaskResult.WAITING;
    }

    /// <summary>
    /// Each flag is set to 1 or 0 on every getTaskDesc call, marking whether the construction's
    /// cost includes that resource. The starting value of 1 is overwritten before it is ever read.
    /// </summary>
    private int soilCost = 1;
    private int metalCost = 1;
    private int coalCost = 1;
    private int steelCost = 1;
    private int greenCrystalsCost = 1;
    private int blueCrystalsCost = 1;
    private int sufferingCost = 1;

    public override string getTaskDesc()
    {
        DataLocalizationText r = GlobalDataContainer.It.gameTexts.getByNameInCategory(taskDesc.Name, taskDesc.CatName);
        // Without a localized text, no placeholders are filled and a fixed fallback string is
        // returned.
        if (r == null)
        {
            return "No Task Desc for CollectTask";
        }
        string temp = r.getText();

        // A cost above 0 selects the placeholder. For example, a DIRT cost of 50 gives soilCost 1,
        // while a cost of 0 gives 0 and leaves <DirtValue> untouched.
        soilCost = constr.desc.cost.GetResourceValue(ResourceType.DIRT) > 0 ? 1 : 0;
        metalCost = constr.desc.cost.GetResourceValue(ResourceType.METAL) > 0 ? 1 : 0;
        coalCost = constr.desc.cost.GetResourceValue(ResourceType.COAL) > 0 ? 1 : 0;
        steelCost = constr.desc.cost.GetResourceValue(ResourceType.STEEL) > 0 ? 1 : 0;
        greenCrystalsCost = constr.desc.cost.GetResourceValue(ResourceType.GREEN_CRYSTAL) > 0 ? 1 : 0;
        blueCrystalsCost = constr.desc.cost.GetResourceValue(ResourceType.BLUE_CRYSTALS) > 0 ? 1 : 0;
        sufferingCost = constr.desc.cost.GetResourceValue(ResourceType.SUFFERING) > 0 ? 1 : 0;
        if (soilCost > 0)
        {
            // The current amount is cast to int, so any fraction is dropped. With 37.8 dirt in
            // stock and a cost of 50, <DirtValue> becomes "37/50".
            string newText = ((int)res.findResource(ResourceType.DIRT).GetValue()).ToString() + "/" + constr.desc.cost.GetResourceValue(ResourceType.DIRT).ToString();
            temp = temp.Replace("<DirtValue>", newText);
        }
        if (metalCost > 0)
        {
            string newText = ((int)res.findResource(ResourceType.METAL).GetValue()).ToString() + "/" + (constr.desc.cost.GetResourceValue(ResourceType.METAL)).ToString();
            temp = temp.Replace("<MetalValue>", newText);
        }
        if (coalCost > 0)
        {
            string newText = ((int)res.findResource(ResourceType.COAL).GetValue()).ToString() + "/" + constr.desc.cost.GetResourceValue(ResourceType.COAL);
            temp = temp.Replace("<CoalValue>", newText);
        }
        if (steelCost > 0)
        {
            string newText = ((int)res.findResource(ResourceType.STEEL).GetValue()).ToString() + "/" + constr.desc.cost.GetResourceValue(ResourceType.STEEL).ToString();
            temp = temp.Replace("<SteelValue>", newText);
        }
        if (greenCrystalsCost > 0)
        {
            string newText = ((int)res.findResource(ResourceType.GREEN_CRYSTAL).GetValue()).ToString() + "/" + constr.desc.cost.GetResourceValue(ResourceType.GREEN_CRYSTAL).ToString();
            temp = temp.Replace("<GreenCrystalsValue>", newText);
        }
        if (blueCrystalsCost > 0)
        {
            string newText = ((int)res.findResource(ResourceType.BLUE_CRYSTALS).GetValue()).ToString() + "/" + constr.desc.cost.GetResourceValue(ResourceType.BLUE_CRYSTALS).ToString();
            temp = temp.Replace("<BlueCrystalsValue>", newText);
        }
        if (sufferingCost > 0)
        {
            string newText = ((int)res.findResource(ResourceType.SUFFERING).GetValue()).ToString() + "/" + constr.desc.cost.GetResourceValue(ResourceType.SUFFERING).ToString();
            temp = temp.Replace("<SufferingValue>", newText);
        }
        return temp;
    }
}
