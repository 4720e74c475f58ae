/*
 * Defines a configurable to-do task asset and decides when it becomes active, using a list of
 * condition assets and a fulfillment mode. A task runner calls onInitTask to initialise the
 * conditions and start the sub-tasks. It then polls readyToMoveToActive, forwards onTaskUpdate
 * each tick, and calls onTaskDone to end the sub-tasks and raise the end events. Start and end
 * events copy their stored Vector3 into the event's parameters before raising it.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/CustomToDoTasks/CustomTask")]
public class CustomTask : ScriptableObject
{
    /// <summary>
    /// Virtual so subclasses can supply other text; this base version always asks the localization
    /// getter for the "Intro" entry of "Task01".
    /// </summary>
    public virtual string getStartText()
    {
        Debug.Log("Getting localized text");
        return GlobalDataContainer.It.GetterSO.GetLocalizedText("Task01","Intro");
    }
    public virtual string getEndText()
    {
        Debug.Log("Getting localized text");
        return GlobalDataContainer.It.GetterSO.GetLocalizedText("Task01","Outro");
    }

    /// <summary>
    /// Returns the serialized start text asset as is, unlike getStartText, which fetches a
    /// localized string.
    /// </summary>
    public virtual GameTextSingle getStartTextSingle()
    {
        return taskStartActiveInfo;
    }

    public virtual GameTextSingle getEndTextSingle()
    {
        return taskDoneActiveInfo;
    }

    public CustomTaskActiveCondition[] taskConditions;
    /// <summary>
    /// Only read in MULTI mode, as the number of fulfilled conditions needed.
    /// </summary>
    public int tasksForMultiCount;

    [System.Serializable]
    public class EventData
    {
        public GameEvent event_;
        public Vector3 data;
    }
    public EventData[] onInitTaskEvent;
    public EventData[] onEndTaskEvent;
    public TaskFulfillmentType fulfillmentType;
    public bool loopedTask;
    /// <summary>
    /// SINGLE needs one fulfilled condition, MULTI needs tasksForMultiCount of them, and ALL needs
    /// every condition.
    /// </summary>
    public enum TaskFulfillmentType {
        SINGLE,
        MULTI,
        ALL
    }

    /// <summary>
    /// Null entries are skipped, but each non-null entry must have a non-null event_. onInitTask
    /// does not call this method, so it has to be called separately.
    /// </summary>
    public void onInitEvents()
    {
        if (onInitTaskEvent != null)
        {
            for (int i = 0; i < onInitTaskEvent.Length; i++)
            {
                if (onInitTaskEvent[i] != null)
                {
                    // The payload is written just before Raise so that listeners read this entry's
                    // data.
                    onInitTaskEvent[i].event_.eventParams.vec3Param = onInitTaskEvent[i].data;
                    onInitTaskEvent[i].event_.Raise();
                }
            }
        }
    }

    public void resetConditionsToInitState() {
        for (int i = 0; i < taskConditions.Length; i++)
        {
            taskConditions[i].resetStateToInit();
        }
    }

    /// <summary>
    /// SINGLE and MULTI return as soon as their count is reached, so later conditions are not
    /// checked. For example, with MULTI, a count of 2 and the first two of three conditions
    /// fulfilled, it returns true on the second. With no conditions, ALL returns true while SINGLE
    /// and MULTI return false, even when tasksForMultiCount is 0.
    /// </summary>
    public bool readyToMoveToActive() {
        int fulfilledCount = 0;
        bool unfulFilledExist = false;
        for (int i = 0; i < taskConditions.Length; i++)
        {
            if (taskConditions[i].conditionFulfilled())
            {
                fulfilledCount++;
                if (fulfillmentType == TaskFulfillmentType.SINGLE) {
                    return true;
                }
                else if(fulfillmentType==TaskFulfillmentType.MULTI && fulfilledCount>=tasksForMultiCount){
                    return true;
                }
            }
            else {
                unfulFilledExist = true;
            }
        }

        // ALL can only be decided after the whole loop, once no unfulfilled condition was seen.
        if (fulfillmentType == TaskFulfillmentType.ALL && !unfulFilledExist) {
            return true;
        }

        return false;
    }
    public BaseTaskToDo[] tasksToDo;
    [HideInInspector]
    public bool isFinished=false;
    /// <summary>
    /// isFinished is set before the end events are raised, so listeners see the task as finished. A
    /// looped task clears the flag again afterwards so that it can run again.
    /// </summary>
    public virtual void onTaskDone() {
        for (int i = 0; i < tasksToDo.Length; i++)
        {
            tasksToDo[i].onTaskEnd();
        }
        isFinished = true;
        if (onEndTaskEvent != null) {
            for (int i = 0; i < onEndTaskEvent.Length; i++)
            {
                if (onEndTaskEvent[i] != null) {
                    onEndTaskEvent[i].event_.eventParams.vec3Param = onEndTaskEvent[i].data;
                    onEndTaskEvent[i].event_.Raise();
                }
            }
        }

        if (loopedTask) {
            isFinished = false;
        }
    }

    public virtual void onTaskUpdate(float fixedDelta) {
        for (int i = 0; i < tasksToDo.Length; i++)
        {
            tasksToDo[i].updateTask(fixedDelta);
        }
    }

    /// <summary>
    /// The conditions are initialised before the sub-tasks start. isFinished is cleared last.
    /// </summary>
    public virtual void onInitTask() {
        for (int i = 0; i < taskConditions.Length; i++)
        {
            taskConditions[i].initCondition();
        }

        for (int i = 0; i < tasksToDo.Length; i++)
        {
            tasksToDo[i].onTaskStart();
        }
        isFinished = false;
    }

    public GameTextSingle taskStartActiveInfo;
    public bool showStartActiveInfo;
    public GameTextSingle taskDoneActiveInfo;
    public bool showDoneActiveInfo;
}
