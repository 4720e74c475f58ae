/*
 * Scenario condition that mirrors the IsPopulationTabOpen utility flag and returns false while the
 * global container or its flags are missing. The result does not latch, so closing the tab undoes
 * it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Condition Open Population Tab", menuName = "Scenario/Condition/Open Population Tab")]
public class ScenarioConditionOpenPopulationTab : ScenarioCondition
{
    public override string GetElementDescription()
    {
        return "Open Sinners Population tab";
    }

    public override string GetProgress()
    {
        return string.Empty;
    }

    public override bool IsCompleted()
    {
        if (!GlobalDataContainer.It)
            return false;

        if (GlobalDataContainer.It.UtilityFlags == null)
            return false;
        
        return GlobalDataContainer.It.UtilityFlags.IsPopulationTabOpen;
    }
}
