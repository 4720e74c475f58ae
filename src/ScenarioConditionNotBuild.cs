using UnityEngine;

[CreateAssetMenu(fileName = "Condition NotBuild", menuName = "Scenario/Condition/NotBuild")]
public class ScenarioConditionNotBuild : ScenarioCondition
{
    public BaseConstruction building;

    public override bool IsCompleted()
    {
        // Requires none of this building to be constructed and at least 300 suffering at the same
        // time. Upgraded versions are not counted here.
        bool completed = GlobalDataContainer.It.constrMgr.getConstructedCount(building) == 0 && GlobalDataContainer.It.resourcesControl.resourceData.getValue(ResourceType.SUFFERING) >= 300;
        return completed;
    }

    public override void Reset()
    {
        base.Reset();
    }

    public override void OnEnter(bool fromSave = false)
    {
    }

    /// <summary>
    /// Counts this building plus its whole upgrade chain recursively, stopping at a null upgrade
    /// option.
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
