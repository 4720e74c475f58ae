/*
 * Scenario condition that inverts the referenced task's completion, staying met until that task
 * finishes. Its description asks for a task when none is assigned.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Condition Not Finished Task", menuName = "Scenario/Condition/Not Finished Task")]
public class ScenarioConditionTaskNotFinished : ScenarioCondition
{
    public ScenarioTask taskToNotFinish;

    public override bool IsCompleted()
    {
        return !taskToNotFinish.IsCompleted();
    }

    public override string GetElementDescription()
    {
        if (taskToNotFinish != null)
            return "Ensure that " + taskToNotFinish.name + " is not finished";
        return "Please plug in task";
    }

    public override string GetProgress()
    {
        return "";
    }
}
