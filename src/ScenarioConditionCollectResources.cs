/*
 * Scenario condition that passes when a resource's current amount reaches a required value set on
 * entry. In relative mode that value is the amount at entry plus value, and a listener on the
 * resource data's added event lowers it by every amount spent, so spending does not erase
 * progress. OnEnter adds the listener and OnExit removes it, so the two calls must be paired.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Condition Collect Resources", menuName = "Scenario/Condition/Collect Resources")]
public class ScenarioConditionCollectResources : ScenarioCondition
{
    public int value;
    public ResourceType resource;
    public bool relative;

    private int requiredValue;
    public override void OnEnter(bool fromSave)
    {
        base.OnEnter(false);
        // On a load from save the required value is not recomputed, but the listener is still
        // registered below.
        if (!fromSave)
        {
            if (relative)
            {
                requiredValue = GetCurrentResourceValue() + value;
            }
            else
            {
                requiredValue = value;
            }
        }
        if (relative)
        {
            GlobalDataContainer.It.resourcesControl.resourceData.resourcesAddedEvent.addInternalListener(OnResourcesChanged);
        }
    }

    int GetCurrentResourceValue()
    {
        return (int)GlobalDataContainer.It.resourcesControl.resourceData.getValue(resource);
    }

    public override void OnExit()
    {
        base.OnExit();
        if(relative)
        {
            GlobalDataContainer.It.resourcesControl.resourceData.resourcesAddedEvent.eraseInternalListener(OnResourcesChanged);
        }
    }
    private void OnResourcesChanged(EventParams eventParams)
    {
        // The event payload is cast to the added-resource data, so the event must carry that type.
        ResourcesData.ResourcesAddedData resource = (ResourcesData.ResourcesAddedData)eventParams.goParam;
        if (relative && resource.type == this.resource)
            if (resource.value < 0)
            {
                // Spending arrives as a negative value. With 100 at entry and value 50 the
                // requirement is 150; spending 30 leaves 70 and lowers the requirement to 120, so
                // 50 still have to be gained.
                requiredValue += (int)resource.value;
            }
    }

    public override bool IsCompleted()
    { 
        // Amounts are truncated to int before comparing, so 149.9 does not meet 150.
        return (int)GlobalDataContainer.It.resourcesControl.resourceData.getValue(resource) >= requiredValue;
    }

    public override string GetElementDescription()
    {
        return string.Format("{0} {1} of {2} resource", relative ? "Collect": "Have", value.ToString(), resource.ToString());
    }
    public override string GetProgress()
    {
        if(relative)
        {
            // This uses the same shifted requirement: at 70 with the requirement at 120 and value
            // 50, it shows 70+50-120=0, that is 0/50.
            return string.Format("{0}/{1}", Mathf.Clamp(GetCurrentResourceValue() + value - requiredValue, 0, value), value);

        }
        else
        {
            return string.Format("{0}/{1}", Mathf.Clamp(GetCurrentResourceValue(), 0, value), value);
        }
    }
}
