/*
 * Scenario condition met once the stored amount of the chosen resource reaches minValue. It has no
 * description or progress text.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Condition HasResource", menuName = "Scenario/Condition/HasResource")]
public class ScenarioConditionHasResource : ScenarioCondition
{
    public ResourceType resource;
    public int minValue;

     public override void OnEnter(bool fromSave)
    {
        // fromSave is ignored, and the base always receives false.
        base.OnEnter(false);
    }

    public override void OnExit()
    {
        base.OnExit();
    }


    public override bool IsCompleted()
    {
       // The cast drops any fraction before comparing, so a value of 4.9 does not meet a minValue
       // of 5.
       return (int)GlobalDataContainer.It.resourcesControl.resourceData.getValue(resource) >= minValue;
    }

    public override string GetElementDescription()
    {
        return string.Empty;
    }

    public override string GetProgress()
    {
        return string.Empty;
    }
}
