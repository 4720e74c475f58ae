/*
 * Scenario condition that compares the number of characters outside limbo against a configured
 * CompareableValue. With useCurrentSimCount set, OnEnter overwrites the comparison's value with
 * the count at that moment. GetProgress shows the current count over that value.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Condition Sim Count", menuName = "Scenario/Condition/Sim Count")]
public class ScenarioConditionSimCount : ScenarioCondition
{
    public CompareableValue count;
    public bool useCurrentSimCount;

    public override bool IsCompleted()
    {
        return count.Evaluate(GlobalDataContainer.It.charsMgr.notLimboCount());
    }

    public override string GetElementDescription()
    {
        if (!useCurrentSimCount)
        {
            return "Get " + count.ToString() + " Sims";
        }
        return "Will compare values to amount of sinners from the moment of launching this quest.";
    }

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(false);

        if (useCurrentSimCount)
        {
            // This replaces the configured value on the condition instance, and every later
            // evaluation and progress display uses the replacement.
            this.count.value = GlobalDataContainer.It.charsMgr.notLimboCount();
        }
    }

    /// <summary>
    /// Helper that maps each ComparisonType to its integer test. For example, (3, lessOrEqual, 5)
    /// is true, and an unlisted type gives false.
    /// </summary>
    public bool Compare(int value1, ComparisonType comparison, int value2)
    {
        switch (comparison)
        {
            case ComparisonType.equal:
                return value1 == value2;
            case ComparisonType.less:
                return value1 < value2;
            case ComparisonType.lessOrEqual:
                return value1 <= value2;
            case ComparisonType.more:
                return value1 > value2;
            case ComparisonType.moreOrEqual:
                return value1 >= value2;
            default:
                return false;
        }
    }

    public override string GetProgress()
    {
        // For example, 7 sinners measured against a value of 10 shows 7/10.
        return string.Format("{0}/{1}", GlobalDataContainer.It.charsMgr.notLimboCount(), count.value);
    }
}
