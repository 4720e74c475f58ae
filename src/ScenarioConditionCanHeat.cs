/*
 * Scenario condition that passes when any single water or drink resource in its list holds at
 * least 100. The checks run in order and stop at the first resource that qualifies.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "Condition CanHeat", menuName = "Scenario/Condition/CanHeat")]
public class ScenarioConditionCanHeat : ScenarioCondition
{
    public override bool IsCompleted()
    {
        var resourceData = GlobalDataContainer.It.resourcesControl.resourceData;
        // Each resource is tested on its own rather than summed, so 60 water plus 60 coffee still
        // fails.
        if (resourceData.getValue(ResourceType.DIRTY_WATER) >= 100f)
            return true;

        if (resourceData.getValue(ResourceType.WATER) >= 100f)
            return true;

        if (resourceData.getValue(ResourceType.ENERGY_DRINK) >= 100f)
            return true;

        if (resourceData.getValue(ResourceType.COFFEE) >= 100f)
            return true;

        if (resourceData.getValue(ResourceType.ROOT_BEER) >= 100f)
            return true;

        if (resourceData.getValue(ResourceType.VODKA) >= 100f)
            return true;

        return false;
    }

    public override string GetElementDescription()
    {
        return string.Empty;
    }

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(false);
    }
    public override string GetProgress()
    {
        return string.Empty;
    }
}
