/*
 * Asks the characters manager to disable the masks on sinners when entered; the description states
 * this and the action completes at once.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "Action Disable Masks", menuName = "Scenario/Action/ Disable Masks")]
public class ScenarioActionDisableMasks : ScenarioAction
{
    public override string GetElementDescription()
    {
        string description = string.Format("Will disable any masks sinners have.");
        return description;
    }

    public override bool IsCompleted()
    {
        return true;
    }

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);
        GlobalDataContainer.It.charsMgr.DisableMasks();
    }
}
