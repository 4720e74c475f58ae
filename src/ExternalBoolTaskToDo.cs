/*
 * Task asset whose completion is driven from outside: externalBool is cleared when the task
 * starts, and the task reports SUCCESS once other code sets it to true.
 */
using ZalvaTor;

using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/ToDoTasks/ExternalBoolTaskToDo")]
public class ExternalBoolTaskToDo : BaseTaskToDo
{
    public bool externalBool;

    public override void onTaskStart()
    {
        base.onTaskStart();
        externalBool = false;
    }

    public override TaskResult isTaskFinished()
    {
        if (externalBool)
        {
            return TaskResult.SUCCESS;
        }
        return TaskResult.WAITING;
    }

    public override string getTaskDesc()
    {
        return null;
    }
}
