/*
 * Scenario condition that scans the research manager's node objects and passes as soon as any node
 * is in the researchable state. A missing list or null nodes count as not researchable.
 */
using UnityEngine;
using ZalvaTor.HellArchitect.ResearchModule;


[CreateAssetMenu(fileName = "Condition CanLowCostResearch", menuName = "Scenario/Condition/CanLowCostResearch")]
public class ScenarioConditionCanLowCostResearch : ScenarioCondition
{
    public override void OnEnter(bool fromSave)
    {
        base.OnEnter(false);
    }
    public override bool IsCompleted()
    {
        var nodes = GlobalDataContainer.It.researchController.ResearchManager.NodeObjects;
        if (nodes != null)
        {
            for (int i = 0; i < nodes.Count; i++)
            {
                if (nodes[i] != null)
                {
                    // Only the researchable state counts; a node in any other state is passed
                    // over.
                    if (nodes[i].CurrentState == ZalvaTor.HellArchitect.ResearchModule.State.RESERCHABLE)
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
