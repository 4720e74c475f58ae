/*
 * Scenario condition that passes when the four meal resources together total at least 100, read
 * from the resource data on every check.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Condition CanHealthInspection", menuName = "Scenario/Condition/CanHealthInspection")]
public class ScenarioConditionCanHealthInspection : ScenarioCondition
{
    public override bool IsCompleted()
    {
        var resourceData = GlobalDataContainer.It.resourcesControl.resourceData;
        // The threshold applies to the sum, so 60 simple meals plus 40 tasty meals pass even
        // though neither reaches 100 alone.
        float result = resourceData.getValue(ResourceType.TASTELESS_GLOOP) 
            + resourceData.getValue(ResourceType.SIMPLE_MEAL) 
            + resourceData.getValue(ResourceType.TASTY_MEAL) 
            + resourceData.getValue(ResourceType.DIVINE_MEAL);
        return result >= 100f;
    }

    public override string GetElementDescription()
    {
        return string.Empty;
    }

    public override void OnEnter( bool fromSave = false)
    {
        base.OnEnter(false);
    }
    public override string GetProgress()
    {
        return string.Empty;
    }
}
