/*
 * Scenario condition that completes as soon as the referenced task reports completion. Its
 * description prompts for a task when none is assigned, and it reports no progress text.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Condition Finish Task", menuName = "Scenario/Condition/Finish Task")]
public class ScenarioConditionFinishTask : ScenarioCondition
{
    public ScenarioTask taskToFinish;

    public override bool IsCompleted()
    {
        return taskToFinish.IsCompleted();
    }

    public override string GetElementDescription()
    {
        if (taskToFinish)
            return "Finish task " + taskToFinish.name;
        return "Please Plug in Task to finish";
    }

    public override string GetProgress()
    {
        return string.Empty;
    }
}
