/*
 * Scenario condition that passes when the built count of a building, counting its upgrade chain,
 * drops to or below a target set on entry. In absolute mode the target is value itself; in
 * relative mode it is the count at entry minus value. The progress text is just the current count.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Condition Deconstruct", menuName = "Scenario/Condition/Deconstruct")]
public class ScenarioConditionDeconstruct : ScenarioCondition
{
    public int value;
    public BaseConstruction building;
    public bool relative;

    int targetValue;
    public override bool IsCompleted()
    {
        // Passes once the count, including upgrades, is at or below the target; with relative mode
        // the target sits the given value below the count at entry.
        return GetConstructedCount() <= targetValue;
    }

    public override void Reset()
    {
        base.Reset();
    }
    public override void OnEnter(bool fromSave = false)
    {
        // On a load from save the target is kept instead of recounting, so buildings already
        // removed do not move a relative goal.
        if (!fromSave)
        {
            if (relative)
            {
                // With 5 built at entry and value 2 the target is 3, so two have to be removed.
                targetValue = GetConstructedCount() - value;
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
        if (construction == null) return 0;
        // Recurses through upgradeBuildingOption until null, so upgraded versions count too.
        return GlobalDataContainer.It.constrMgr.getConstructedCount(construction) + GetConstructedCount(construction.desc.upgradeBuildingOption);
    }

    public override string GetElementDescription()
    {
        return string.Format("{0} {1} {2}", relative ? "Build" : "Have less buildings than: ", value, building ? building.desc.name : "<color=red><b>Null</b></color>");
    }
    public override string GetProgress()
    {
        return string.Format("{0}", GetConstructedCount());
    }
}
