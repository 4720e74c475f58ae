/*
 * Task asset that succeeds once res can afford the amounts listed in desc, checked through
 * res.isAffordable. Its description fills the localized text by writing current/required for each
 * resource type that desc asks for, with the current stock cast to int. Resource types with no
 * requirement leave their placeholder in place, and a missing localized text yields a fixed
 * fallback string.
 */
using System;
using ZalvaTor;

using UnityEngine;

[CreateAssetMenuAttribute(menuName = "HellAssets/Data/ToDoTasks/EnoughResourcesToDo")]
public class EnoughResourcesToDo : BaseTaskToDo
{
    public ResourcesData res;

    public ResourcesValues desc;

    /// <summary>
    /// Set from desc on each getTaskDesc call, and only read there to decide which placeholders to
    /// fill.
    /// </summary>
    private ResourcesValues cost;

    public override TaskResult isTaskFinished()
    {
        // Nothing is stored, so the result is recomputed on every poll and follows the stock. It
        // reads WAITING again if the resources drop below desc.
        if (res.isAffordable(desc))
        {
            return TaskResult.SUCCESS;
        }
        return TaskResult.WAITING;
    }

    public override string getTaskDesc()
    {
        DataLocalizationText r = GlobalDataContainer.It.gameTexts.getByNameInCategory(taskDesc.Name, taskDesc.CatName);
        if (r == null)
        {
            return "No Task Desc for CollectTask";
        }
        string temp = r.getText();
        cost = desc;
        // A placeholder is filled for each resource the task requires, with the number from desc.
        if (cost.GetResourceValue(ResourceType.DIRT) > 0)
        {
            // For example, with 12.9 dirt in stock and 20 required, <DirtValue> becomes "12/20".
            string newText = ((int)res.findResource(ResourceType.DIRT).GetValue()).ToString() + "/" + desc.GetResourceValue(ResourceType.DIRT).ToString();
            temp = temp.Replace("<DirtValue>", newText);
        }
        if (cost.GetResourceValue(ResourceType.METAL) > 0)
        {
            string newText = ((int)res.findResource(ResourceType.METAL).GetValue()).ToString() + "/" + (desc.GetResourceValue(ResourceType.METAL)).ToString();
            temp = temp.Replace("<MetalValue>", newText);
        }
        if (cost.GetResourceValue(ResourceType.COAL) > 0)
        {
            string newText = ((int)res.findResource(ResourceType.COAL).GetValue()).ToString() + "/" + desc.GetResourceValue(ResourceType.COAL);
            temp = temp.Replace("<CoalValue>", newText);
        }
        if (cost.GetResourceValue(ResourceType.STEEL) > 0)
        {
            string newText = ((int)res.findResource(ResourceType.STEEL).GetValue()).ToString() + "/" + desc.GetResourceValue(ResourceType.STEEL).ToString();
            temp = temp.Replace("<SteelValue>", newText);
        }
        if (cost.GetResourceValue(ResourceType.GREEN_CRYSTAL) > 0)
        {
            string newText = ((int)res.findResource(ResourceType.GREEN_CRYSTAL).GetValue()).ToString() + "/" + desc.GetResourceValue(ResourceType.GREEN_CRYSTAL).ToString();
            temp = temp.Replace("<GreenCrystalsValue>", newText);
        }
        if (cost.GetResourceValue(ResourceType.BLUE_CRYSTALS) > 0)
        {
            string newText = ((int)res.findResource(ResourceType.BLUE_CRYSTALS).GetValue()).ToString() + "/" + desc.GetResourceValue(ResourceType.BLUE_CRYSTALS).ToString();
            temp = temp.Replace("<BlueCrystalsValue>", newText);
        }
        if (cost.GetResourceValue(ResourceType.SUFFERING) > 0)
        {
            string newText = ((int)res.findResource(ResourceType.SUFFERING).GetValue()).ToString() + "/" + desc.GetResourceValue(ResourceType.SUFFERING).ToString();
            temp = temp.Replace("<SufferingValue>", newText);
        }
        return temp;
    }
}
