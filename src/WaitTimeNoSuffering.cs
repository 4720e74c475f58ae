/*
 * Task asset that succeeds after waitingTime passes without the suffering stock growing.
 * updateTask adds each step to timer. Whenever suffering rises above the last recorded amount
 * while the task is waiting, the timer restarts and the new amount is recorded.
 */
using UnityEngine;
using ZalvaTor;

[CreateAssetMenuAttribute(menuName = "HellAssets/Data/ToDoTasks/WaitTimeNoSuffering")]
public class WaitTimeNoSuffering : BaseTaskToDo
{
    public ResourcesData resources;

    private float sufferingCount = 0f;
    public override void onTaskStart()
    {
        base.onTaskStart();
        sufferingCount = resources.findResource(ResourceType.SUFFERING).GetValue();
        // A task restored from a save keeps its saved timer instead of restarting from zero.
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

        if (resources.findResource(ResourceType.SUFFERING).GetValue() > sufferingCount && taskResult == TaskResult.WAITING)
        {
            timer = 0f;
            sufferingCount = resources.findResource(ResourceType.SUFFERING).GetValue();
        }
        else
        {
            if (timer >= waitingTime)
            {
                taskResult = TaskResult.SUCCESS;
            }
        }
    }

    public override string getTaskDesc()
    {
        return null;
    }
}
