/*
 * Scenario condition that passes when no overuse cooldown is running and some torture building has
 * a working occupant with at least five completed cycles. It walks every slot of every torture
 * construction and returns on the first occupant that qualifies.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Condition CanOveruse", menuName = "Scenario/Condition/CanOveruse")]
public class ScenarioConditionCanOveruse : ScenarioCondition
{

    public override void OnEnter(bool fromSave)
    {
        base.OnEnter(false);
    }

    public override bool IsCompleted()
    {
        // Any positive remaining overuse time blocks the condition before the building scan runs.
        if (GlobalDataContainer.It.hellProgressController.RandomEventsOveruseTime > 0)
            return false;

        var cons = GlobalDataContainer.It.constrMgr.getConstructionByRole(BaseConstruction.BuildingRole.TORTURE);
        if (cons != null)
        {
            for (int i = 0; i < cons.Count; i++)
            {
                // Slot indexes run from 0 to the construction's maxCharsUsingObject minus one.
                for (int y = 0; y < cons[i].construct.maxCharsUsingObject; y++)
                {
                    var user = cons[i].getUserAtSlot(y);
                    if (user.slotState == ConstructionObject.CharUsingConstruct.State.Working &&
                        user.cyclesCount >= 5)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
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
