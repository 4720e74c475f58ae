/*
 * Asks the characters manager to disable the special hats on sinners when entered; the description
 * states this and the action completes at once.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "Action Disable Hats", menuName = "Scenario/Action/ Disable Hats")]
public class ScenarioActionDisableHats : ScenarioAction
{
    public override string GetElementDescription()
    {
        string description = string.Format("Will disable any hats sinners have.");
        return description;
    }

    public override bool IsCompleted()
    {
        return true;
    }

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);
        GlobalDataContainer.It.charsMgr.DisableSpecialHats();
    }
}
