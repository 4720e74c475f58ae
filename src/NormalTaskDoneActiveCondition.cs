/*
 * Fulfilled only while the referenced normal task's result is SUCCESS; any other result leaves it
 * unfulfilled.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/CustomToDoTasks/Conditions/NormalTaskDoneActiveCondition")]
public class NormalTaskDoneActiveCondition : CustomTaskActiveCondition
{
    public BaseTaskToDo taskToCheck;

    public override bool conditionFulfilled()
    {
        return taskToCheck.taskResult == BaseTaskToDo.TaskResult.SUCCESS;
    }

}
