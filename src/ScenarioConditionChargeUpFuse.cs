/*
 * Scenario condition driven by a shared fuse box parameters asset. Entering resets the gathered
 * suffering to zero. The check passes once gathered suffering reaches the required amount, and it
 * raises a static event when it does.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "Condition Charge Up Fuse Box", menuName = "Scenario/Condition/Charge Up Fuse Box")]
public class ScenarioConditionChargeUpFuse : ScenarioCondition
{
    public static event Action OnFuseBoxCharged;
    public FuseBoxChargingParams _fuseBoxParamsSO;
    public override string GetElementDescription()
    {
        if (!_fuseBoxParamsSO)
        {
            return string.Format("Please plug in fuse box params");
        }

        return string.Format("Will allow to pass, when fuse box is charged to {0}", _fuseBoxParamsSO.SufferingToCharge);
    }

    public override string GetProgress()
    {
        return string.Format("{0}/{1}", _fuseBoxParamsSO.CurrentSufferingGathered, _fuseBoxParamsSO.SufferingToCharge);
    }

    public override void OnEnter(bool fromSave = false)
    {
        // The reset happens on every entry, including loads from save, so charging always starts
        // again from zero.
        _fuseBoxParamsSO.CurrentSufferingGathered = 0;
    }

    public override bool IsCompleted()
    {
        if (_fuseBoxParamsSO.CurrentSufferingGathered >= _fuseBoxParamsSO.SufferingToCharge)
        {
            // The event is raised on each passing check, not only the first.
            OnFuseBoxCharged?.Invoke();
            return true;
        }

        return false;
    }
}
