/*
 * On entry, hands a float needs multiplier to the feature flags controller and completes
 * immediately. The null-conditional call skips this when that controller is absent.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Action Set needs multiplier", menuName = "Scenario/Action/SetNeedsMultiplier")]
public class ScenarioActionSetNeedsMultipler : ScenarioAction
{
    public float value;
    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);
        GlobalDataContainer.It.featuresFlagsController?.SetNeedsMultiplier(value);
    }
    public override string GetElementDescription()
    {
        return "Set needs multiplier";
    }

    public override bool IsCompleted()
    {
        return true;
    }
}
