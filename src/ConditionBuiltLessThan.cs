/*
 * Scenario condition asset that passes while the number of constructed buildings of one kind,
 * counting its whole upgrade chain, is at most the configured value. The count is read live from
 * the construction manager on every check. The progress text reports that count clamped to the
 * range zero to value.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Condition Built Less Than", menuName = "Scenario/Condition/BuiltLessThan")]
public class ConditionBuiltLessThan : ScenarioCondition
{
    public int value;
    public BaseConstruction building;
    public bool relative;

    int targetValue;

    public override bool IsCompleted()
    { 
        return GetConstructedCount() <= value;
    }

    public override void Reset()
    {
        base.Reset();
    }

    int GetConstructedCount()
    {
        return GetConstructedCount(building);
    }

    /// <summary>
    /// Recurses along upgradeBuildingOption until it reaches null, so a building that upgrades once
    /// sums the built base buildings plus the built upgrades. A null building gives 0.
    /// </summary>
    int GetConstructedCount(BaseConstruction construction)
    {
        if (construction == null) return 0;
        return GlobalDataContainer.It.constrMgr.getConstructedCount(construction) + GetConstructedCount(construction.desc.upgradeBuildingOption);
    }

    public override string GetElementDescription()
    {
        return string.Format("Don't have {0}", building ? building.desc.name: "<color=red><b>Null</b></color>");
    }
    public override string GetProgress()
    {
        if(relative)
        {
            return string.Format("{0}/{1}", Mathf.Clamp(GetConstructedCount() + value - targetValue, 0, value), value);
        }
        else
        {
            return string.Format("{0}/{1}", Mathf.Clamp(GetConstructedCount(), 0, value), value);
        }
    }
}
