/*
 * Task asset that adds each fixed step to timer and, once timer reaches waitingTime, ends with
 * SUCCESS, or with FAILED when treatTimeEndAsFail is set. A task restored from a save keeps its
 * saved timer.
 */
using ZalvaTor;

using UnityEngine;

[CreateAssetMenuAttribute(menuName = "HellAssets/Data/ToDoTasks/WaitTimeTaskToDo")]
public class WaitTimeTaskToDo : BaseTaskToDo
{
    public bool treatTimeEndAsFail = false;
    public override void onTaskStart()
    {
        base.onTaskStart();
        if (!initedFromSave)
        {
            timer = 0f;
        }
    }

    public override TaskResult isTaskFinished()
    {
        return taskResult;
    }

    public override void updateTask(float fixedDelta)
    {
        base.updateTask(fixedDelta);
        timer += fixedDelta;

        // The timer keeps growing past the limit, so the same result is written again on each
        // later step.
        if (timer >= waitingTime)
        {
            if (!treatTimeEndAsFail)
            {
                taskResult = TaskResult.SUCCESS;

            }
            else
            {
                taskResult = TaskResult.FAILED;
            }
        }
    }

    public override string getTaskDesc()
    {
        return null;
    }
}
