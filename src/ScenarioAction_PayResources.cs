/*
 * Does nothing beyond the base entry step and reports completion as soon as it is asked.
 */
using UnityEngine;
public class ScenarioAction_PayResources : ScenarioAction
{
    public override string GetElementDescription()
    {
        return "Pay Resources";
    }

    public override bool IsCompleted()
    {
        return true;
    }

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);
    }
}
