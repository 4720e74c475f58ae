/*
 * Scenario condition that records the characters manager's bought-since-reset counter on entry. It
 * passes once that counter has grown, that is, after at least one purchase following entry.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Condition BuyFromLimbo", menuName = "Scenario/Condition/BuyFromLimbo")]
public class ScenarioConditionBuyFromLimbo : ScenarioCondition
{
    [SerializeField] private int _fromLimboCounter;

    public override string GetElementDescription()
    {
        return "Will check if any sinner got bought from limbo";
    }

    public override string GetProgress()
    {
        return string.Empty;
    }

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);
        // The baseline is retaken on every entry, including loads from save.
        _fromLimboCounter = GlobalDataContainer.It.charsMgr.SimsBoughtSinceLastReset;
    }

    public override bool IsCompleted()
    {
        if (GlobalDataContainer.It.charsMgr.SimsBoughtSinceLastReset > _fromLimboCounter)
            return true;
        else
            return false;
    }
}
