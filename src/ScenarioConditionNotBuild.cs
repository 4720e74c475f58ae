/*
 * Scenario condition met while no instance of the building, or of any building further along its
 * upgrade chain, is constructed.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Condition NotBuild", menuName = "Scenario/Condition/NotBuild")]
public class ScenarioConditionNotBuild : ScenarioCondition
{
    public BaseConstruction building;

    public override bool IsCompleted()
    {
        // Requires none of this building to be constructed.
        // Upgraded versions are counted here as well.
        bool completed = GetConstructedCount(building) == 0;
        return completed;
    }

    public override void Reset()
    {
        base.Reset();
    }

    /// <summary>
    /// OnEnter does not call the base implementation.
    /// </summary>
    public override void OnEnter(bool fromSave = false)
    {
    }

    /// <summary>
    /// Walks the upgrade chain recursively, adding each level's constructed count until a null
    /// upgrade option ends the chain. For example, counts of 0, 1 and 0 along a three-level chain
    /// sum to 1, so the condition fails. A null building yields zero and therefore counts as
    /// completed.
    /// </summary>
    private int GetConstructedCount(BaseConstruction construction)
    {
        if (construction == null) return 0;
        else return GlobalDataContainer.It.constrMgr.getConstructedCount(construction) + GetConstructedCount(construction.desc.upgradeBuildingOption);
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
