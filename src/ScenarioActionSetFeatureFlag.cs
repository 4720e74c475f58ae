/*
 * On entry, sets one feature flag to the configured boolean, then completes at once.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Action Set Feature Flag", menuName = "Scenario/Action/SetFeatureFlag")]
public class ScenarioActionSetFeatureFlag : ScenarioAction
{
    public FeatureFlag flag;
    public bool value;
    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);
        // The null-conditional call skips the change entirely when no feature flags controller is
        // present.
        GlobalDataContainer.It.featuresFlagsController?.Set(flag, value);
    }
    public override string GetElementDescription()
    {
        return "Set feature flag '" + this.flag.ToString() + "' to " + this.value;
    }

    public override bool IsCompleted()
    {
        return true;
    }
}
