/*
 * Scenario condition that passes when some listed building has a developed research node but has
 * not been constructed even once. For each building it scans every research node and matches nodes
 * whose first technology's data is that building. It then checks that building's construction
 * count.
 */
using UnityEngine;
using ZalvaTor.HellArchitect.ResearchModule;

[CreateAssetMenu(fileName = "Condition CanWorkingForMe", menuName = "Scenario/Condition/CanWorkingForMe")]
public class ScenarioConditionCanWorkingForMe : ScenarioCondition
{
    public BaseConstruction[] buildings;
    public override bool IsCompleted()
    {
        if(buildings != null)
        {
            for (int i = 0; i < buildings.Length; i++)
            {
                foreach (var node in GlobalDataContainer.It.researchController.ResearchManager.NodeObjects)
                {
                    // Nodes without technologies are skipped, and only the first technology of
                    // each node is compared.
                    if (node._nodeData.technologies.Count > 0)
                    {
                        if (node._nodeData.technologies[0].Data is BaseConstruction data)
                        {
                            // A building whose node is developed but which is already built does
                            // not pass, and the scan continues with the remaining nodes and
                            // buildings.
                            if (data == buildings[i] && node.CurrentState == ZalvaTor.HellArchitect.ResearchModule.State.DEVELOPED)
                            {
                                if (GlobalDataContainer.It.constrMgr.getConstructedCount(buildings[i]) == 0)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
        }

        return false;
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
        return string.Empty;
    }

    public override string GetProgress()
    {
        return string.Empty;
    }
}
