/*
 * Scenario condition that passes when the constructed count of a building, counting every upgrade
 * in its chain, reaches a target fixed in OnEnter. In relative mode the target is the count at
 * entry plus value, so only new construction counts. Otherwise the target is value itself.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Condition Build", menuName = "Scenario/Condition/Build")]
public class ScenarioConditionBuild : ScenarioCondition
{
    public int value;
    public BaseConstruction building;
    public bool relative;

    int targetValue;
    public override bool IsCompleted()
    {
        return GetConstructedCount() >= targetValue;
    }

    public override void Reset()
    {
        base.Reset();
    }
    public override void OnEnter(bool fromSave = false)
    {
        // On a load from save the target is not recomputed, so buildings already standing do not
        // shift a relative goal.
        if(!fromSave)
        {
            if (relative)
            {
                targetValue = GetConstructedCount() + value;
            }
            else
            {
                targetValue = value;
            }
        }
    }
    int GetConstructedCount()
    {
        return GetConstructedCount(building);
    }

    int GetConstructedCount(BaseConstruction construction)
    {
        // Walks upgradeBuildingOption until null, so upgraded buildings still count toward the
        // goal.
        if (construction == null) return 0;
        return GlobalDataContainer.It.constrMgr.getConstructedCount(construction) + GetConstructedCount(construction.desc.upgradeBuildingOption);
    }

    public override string GetElementDescription()
    {
        return string.Format("{0} {1} {2}", relative? "Build" : "Have", value, building? building.desc.name: "<color=red><b>Null</b></color>");
    }
    public override string GetProgress()
    {
        if (relative)
        {
            // With 3 built at entry and value 2, the target is 5; at 4 built this shows 4+2-5=1,
            // that is 1/2, clamped to the range 0 to value.
            return string.Format("{0}/{1}", Mathf.Clamp(GetConstructedCount() + value - targetValue, 0, value), value);
        }
        else
        {
            return string.Format("{0}/{1}", Mathf.Clamp(GetConstructedCount(), 0, value), value);
        }
    }
}
