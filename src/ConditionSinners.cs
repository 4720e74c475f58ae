/*
 * Scenario condition that compares the number of characters in the characters manager against a
 * fixed value. It tests strictly greater or strictly less depending on lessThan.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Condition Sinners", menuName = "Scenario/Condition/ConditionSinners")]
public class ConditionSinners : ScenarioCondition
{
    [SerializeField] bool lessThan;
    [SerializeField] int value;
    /// <summary>
    /// Holds -1 until the first check and is refreshed only by IsCompleted, so the progress text
    /// shows the count from the latest check.
    /// </summary>
    int currentSinners = -1;
    public override bool IsCompleted()
    {
        return checkSinners();
    }

    bool checkSinners()
    {
        var t = GlobalDataContainer.It.charsMgr.characters.Count;
        currentSinners = t;
        if(!lessThan)
        {
            // Both comparisons are strict: with value 10, a count of exactly 10 fails in either
            // mode.
            return value < t;
        }
        else
        {
            return value>t;
        }
    }

    public override string GetProgress()
    {
        return string.Format("{0}/{1}",currentSinners,value);
    }

    public override string GetElementDescription()
    {
        return string.Format("Have {0} {1} Sinners", lessThan? "less than": "more than", value);
    }
}
