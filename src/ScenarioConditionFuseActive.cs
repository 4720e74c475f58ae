/*
 * Scenario condition that is met when the first construction with the fuse role is in the working
 * state. Only that first fuse is checked, and progress always reads 0/1.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Condition Fuse Active", menuName = "Scenario/Condition/FuseActive")]
public class ScenarioConditionFuseActive : ScenarioCondition
{
    public override bool IsCompleted()
    {
        // The null-conditional yields null when there is no construction manager. The next check
        // treats a null or empty list as not completed.
        List<ConstructionObject> fuses = GlobalDataContainer.It.constrMgr?.getConstructionByRole(BaseConstruction.BuildingRole.FUSE);
        bool result = fuses != null &&
               fuses.Count > 0 &&
               fuses[0].currentState == ConstructionObject.BuildingGameplayState.WORKING;
        return result;
    }

    public override void Reset()
    {
        base.Reset();
    }

    public override void OnEnter(bool fromSave = false)
    {
    }

    public override string GetElementDescription()
    {
        return string.Format("Check is fuse active");
    }

    public override string GetProgress()
    {
        return "0/1";
    }
}
