/*
 * Task asset that registers a listener with the global actions-status listener for listenerTaskID
 * when the task starts, tags it with checkForConstructionID, and reports SUCCESS once that
 * listener's isAchieved flag is set. onTaskStart must run before isTaskFinished, because the
 * listener field is only assigned there. onTaskEnd unregisters the listener only when
 * resetOnTaskStart is true.
 */
using ZalvaTor;

using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/ToDoTasks/CharAddedToBuildingTaskToDo")]
public class CharAddedToBuildingTaskToDo : BaseTaskToDo
{
    /// <summary>
    /// Passed as the second argument of registerForIdEvent, and it also decides whether onTaskEnd
    /// unregisters the listener.
    /// </summary>
    public bool resetOnTaskStart = true;

    public int listenerTaskID = 0;

    public int checkForConstructionID = 0;

    private GameActionsStatusListener.ListenFor listener;

    public override void onTaskStart()
    {
        base.onTaskStart();
        if (resetOnTaskStart)
        {
            listener = GlobalDataContainer.It.actionsStatusListen.registerForIdEvent(listenerTaskID, true);

            listener.constructionID = checkForConstructionID;
        }
        else
        {
            listener = GlobalDataContainer.It.actionsStatusListen.registerForIdEvent(listenerTaskID, false);

            listener.constructionID = checkForConstructionID;
        }
    }

    public override void onTaskEnd()
    {
        base.onTaskEnd();
        if (resetOnTaskStart)
        {
            GlobalDataContainer.It.actionsStatusListen.unregisterListenerForIdEvent(listenerTaskID, listener);
        }
    }

    public override TaskResult isTaskFinished()
    {
        if (listener.isAchieved)
        {

            return TaskResult.SUCCESS;
        }
        return TaskResult.WAITING;
    }

    public override string getTaskDesc()
    {
        DataLocalizationText r = GlobalDataContainer.It.gameTexts.getByNameInCategory(taskDesc.Name, taskDesc.CatName);
        if(r == null)
        {
            return "CharAddedToBuildingTaskToDo";
        }
        return r.getText();
    }
}
