/*
 * Task asset tied to one listener slot of the shared actions listener, finishing when that slot's
 * flag is set through setAsReached. With resetOnTaskStart, each start registers a fresh unachieved
 * entry and onTaskEnd removes it again. Otherwise the task reads the slot's shared first entry,
 * which may already be achieved and stays registered.
 */
using UnityEngine;
using ZalvaTor;

[CreateAssetMenu(menuName = "HellAssets/Data/ToDoTasks/ByIDTaskToDo")]
public class ByIDTaskToDo : BaseTaskToDo
{
    public bool resetOnTaskStart = true;
    /// <summary>
    /// Must be 0 to 3, the slot indices the listener creates in Awake; other values throw from the
    /// list indexer.
    /// </summary>
    public int listenerTaskID;
    GameActionsStatusListener.ListenFor listener;
    public override void onTaskStart()
    {
        base.onTaskStart();
        if (resetOnTaskStart)
        {
            listener =GlobalDataContainer.It.actionsStatusListen.registerForIdEvent(listenerTaskID, true);
        } else
        {
            listener = GlobalDataContainer.It.actionsStatusListen.registerForIdEvent(listenerTaskID, false);
        }
    }

    public override void onTaskEnd()
    {
        base.onTaskEnd();
        if (resetOnTaskStart)
        {
            GlobalDataContainer.It.actionsStatusListen.unregisterListenerForIdEvent(
                listenerTaskID, listener);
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

    //localization    
    public override string getTaskDesc()
    {
        DataLocalizationText dl = GlobalDataContainer.It.gameTexts.getByNameInCategory(taskDesc.Name, taskDesc.CatName);
        if (dl == null)
            return "No task info for ByIDTaskToDo";
        return dl.getText();
    }
}
