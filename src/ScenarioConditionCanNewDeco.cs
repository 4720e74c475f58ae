/*
 * Scenario condition that passes when at least one of the configured decoration constructions has
 * never been built. It checks the construction manager's constructed counts on every call.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Condition CanNewDeco", menuName = "Scenario/Condition/CanNewDeco")]
public class ScenarioConditionCanNewDeco : ScenarioCondition
{
    public SpriteConstruction[] _Possible;
    public override bool IsCompleted()
    {
        var cons = GlobalDataContainer.It.constrMgr;
        // Collects the IDs of entries that have not been built, but only whether the list is
        // non-empty decides the result. An empty _Possible array always fails.
        List<int> newDecoList = new List<int>();
        for (int i = 0; i < _Possible.Length; i++)
        {
            if (cons.getConstructedCount(_Possible[i]) == 0)
                newDecoList.Add(_Possible[i].constructionID);
        }

        return newDecoList.Count > 0;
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
