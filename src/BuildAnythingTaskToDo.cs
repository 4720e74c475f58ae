/*
 * Task asset that snapshots the construction manager's built count when it starts and succeeds
 * once that count rises above the snapshot, so anything built after the start completes it.
 */
using UnityEngine;

[CreateAssetMenu(menuName ="HellAssets/Data/ToDoTasks/BuildAnythingTaskToDo")]
public class BuildAnythingTaskToDo : BaseTaskToDo
{
    int constructed;
    public override void onTaskStart()
    {
        base.onTaskStart();
        constructed = GlobalDataContainer.It.constrMgr.getConstructedCount();
    }

    public override TaskResult isTaskFinished()
    {        
        // Example: 3 built at start and 4 now gives SUCCESS; until the count rises, the task stays
        // WAITING.
        if (GlobalDataContainer.It.constrMgr.getConstructedCount() > constructed)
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
