/*
 * Task asset that adds each fixed step to timer and reports SUCCESS once timer reaches
 * waitingTime. The code shown here only tracks time, and a task restored from a save keeps its
 * saved timer.
 */
using ZalvaTor;

using UnityEngine;

[CreateAssetMenuAttribute(menuName = "HellAssets/Data/ToDoTasks/WaitTime_or_BuildGroupTaskToDo")]
public class WaitTime_or_BuildGroupTaskToDo : BaseTaskToDo
{
    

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

        if (timer >= waitingTime)
        {
            taskResult = TaskResult.SUCCESS;
        }
    }

    public override string getTaskDesc()
    {
        return null;
    }
}
