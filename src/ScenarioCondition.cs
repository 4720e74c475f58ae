/*
 * Base for scenario conditions, which report progress text and carry a "Condition" label, plus a
 * list extension that treats a group of conditions as completed together.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class ScenarioCondition : ScenarioLocalizedElement
{
    public abstract string GetProgress();

    public override string GetElementCategory()
    {
        return "<b><size=16>Condition</size></b>";
    }
}

public static class ScenarioConditionExtensions
{
    /// <summary>
    /// An empty list counts as completed, and the check stops at the first unfinished condition.
    /// </summary>
    public static bool IsCompleted(this List<ScenarioCondition> tasks)
    {
        foreach (var t in tasks)
        {
            if (!t.IsCompleted())
            {
                return false;
            }
        }

        return true;
    }
}
