/*
 * Defines the task model: a serializable group bundles task assets with a dialogue character, a
 * mood, localized texts and routing to another group by name, and the ScriptableObject tasks
 * report WAITING, FAILED or SUCCESS. A group starts every task with initTasks and forwards fixed
 * updates to them. It is finished when each task not marked ignoreForIsFinish reports SUCCESS,
 * failed when any task reports FAILED, and ends every task with onTaskDone. Text getters look up
 * localization entries and fall back to a name or a fixed message. AddResourcesToDo grants
 * resources when it ends, and BaseTaskToDo supplies the default behaviour and the save flag.
 */
using UnityEngine;
using ZalvaTor;

[System.Serializable]
//Group of Tasks         
public class TaskToDoGroup
{
    public enum CharacterToUse
    {
        DEVIL_0,
        DEVIL_1,
        DEVIL_2
    }
    public enum CharacterMood
    {
        NEUTRAL,
        LAUGH,
        IRRITATED,
        IRONIC,
        SCARED,
        FRIENDLY,
        INTERESTED,
        SMILING
    }

    public string name;


    public CharacterToUse usedCharacter;    
    public CharacterMood mood;

    public BaseTaskToDo[] tasks;    
    public bool isObjectiveType;
    public bool showFailInfo;
    public string taskName;
    [Header("Texts to show")]
    public GameTextSingle taskNameLocalized;
    public GameTextSingle groupDescStartText;
    public GameTextSingle groupDescFailText;
    public GameTextSingle groupDescCongratzText;
    public GameTextSingle groupDescCongratzDoneText;

    [Header("Go to task group with name")]
    public bool afterDoneMoveToName;
    public string moveToName;
    [Header("Conditional move next")]
    public bool conditionalMoveOn;
    public string passGoTo;
    public string failGoTo;


    [Header("Do we pause game on this task")]
    public bool pauseOnShow;

    public bool showCongrats = true;    
    public bool showStartInfo = true;

    //tasks are started on init of task group
    public void initTasks()
    {
        // Tasks are shared asset instances, so starting them resets state on the asset itself
        // unless it was loaded from a save.
        for(int a = 0; a < tasks.Length; a++)
        {
            tasks[a].onTaskStart();
        }
    }
    //if has any hidden task
    public bool isHiddenTask()
    {
        for (int a = 0; a < tasks.Length; a++)
        {
            if (tasks[a].hiddenTask())
                return true;
        }
        return false;
    }

    //update all tasks states
    public void updateTask(float fixedDelta)
    {
        for (int a = 0; a < tasks.Length; a++)
        {
            tasks[a].updateTask(fixedDelta);
        }
    }
    //if all the tasks had been done
    public bool isFinished()
    {
        // Example: with three tasks, one ignored and two succeeding, this returns true; an empty
        // or all-ignored array also returns true.
        for (int a = 0; a < tasks.Length; a++)
        {
            if (tasks[a].ignoreForIsFinish)
                continue;
            // isTaskFinished is evaluated on every call, and the base version also writes SUCCESS
            // into taskResult.
            if(tasks[a].isTaskFinished() != BaseTaskToDo.TaskResult.SUCCESS)
                return false;
        }
        return true;
    }

    //are fail on of this tasks
    public bool isFailed()
    {
        // Ignored tasks are still checked here, so an ignored task that fails also fails the
        // group.
        for (int a = 0; a < tasks.Length; a++)
        {
            if (tasks[a].isTaskFinished() == BaseTaskToDo.TaskResult.FAILED)
                return true;
        }
        return false;
    }

    //on tasks mission done
    public void onTaskDone()
    {
        for (int a = 0; a < tasks.Length; a++)
        {
            // onTaskEnd has side effects in subclasses, such as granting resources or
            // unregistering listeners, so calling this twice repeats them.
            tasks[a].onTaskEnd();
        }
    }

    //localization
    public string getDesc()
    {
        DataLocalizationText dl =  GlobalDataContainer.It.gameTexts.getByNameInCategory(groupDescStartText.Name, groupDescStartText.CatName);
        if (dl != null)
            return dl.getText();
        return "No Desc for this object found";
    }

    public string getName()
    {
        DataLocalizationText dl = GlobalDataContainer.It.gameTexts.getByNameInCategory(taskNameLocalized.Name, taskNameLocalized.CatName);
        if (dl != null)
            return dl.getText();
        // Unlike the other getters, a missing entry falls back to the plain taskName.
        return taskName;
    }


    public string getDescFail()
    {
        DataLocalizationText dl = GlobalDataContainer.It.gameTexts.getByNameInCategory(groupDescFailText.Name, groupDescFailText.CatName);
        if (dl != null)
            return dl.getText();
        return "No Desc for this object found, DONE";
    }
    public string getDescCongratz()
    {
        // Logs the task-name lookup and its keys before returning the congratulation text.
        Debug.Log(GlobalDataContainer.It.gameTexts.getByNameInCategory(taskNameLocalized.Name, taskNameLocalized.CatName));
        Debug.Log(taskNameLocalized.Name + " " + taskNameLocalized.CatName);
        DataLocalizationText dl = GlobalDataContainer.It.gameTexts.getByNameInCategory(groupDescCongratzText.Name, groupDescCongratzText.CatName);
        if (dl != null)
            return dl.getText();
        return "No Desc for this object found, DONE";
    }

    public string getDescCongratz_AlreadyDone()
    {
        DataLocalizationText dl = GlobalDataContainer.It.gameTexts.getByNameInCategory(groupDescCongratzDoneText.Name, groupDescCongratzDoneText.CatName);
        if (dl != null)
            return dl.getText();
        return "No Desc for this object found, ALREADY DONE";
    }
    //localization
}

[CreateAssetMenu(menuName ="HellAssets/Data/ToDoTasks/AddResourcesToDo")]
public class AddResourcesToDo : BaseTaskToDo
{
    public ResourcesData res;
    public ResourcesValues desc;
    
    public override void onTaskEnd()
    {
        base.onTaskEnd();
        // Each onTaskEnd call adds the resources again.
        res.addResources(desc);
    }

    public override TaskResult isTaskFinished()
    {
        // Always complete, so it never holds a group open; its effect happens only when the task
        // ends.
        return TaskResult.SUCCESS;
    }

}

/// <summary>
/// Runtime state such as taskResult, timer and initedFromSave lives on the ScriptableObject asset
/// itself and is shared by every group that references it.
/// </summary>
[CreateAssetMenuAttribute(menuName ="HellAssets/Data/ToDoTasks/BaseTaskToDo")]
//Task in Group      
public class BaseTaskToDo : ScriptableObject
{
    [Header("Base")]
    public string taskName; //name of the task    
    /// <summary>
    /// Excluded from isFinished, but not from isFailed.
    /// </summary>
    public bool ignoreForIsFinish;
    [HideInInspector]
    public TaskResult taskResult; //result of the task    
    public GameTextSingle taskDesc;
    public GameTextSingle taskNameLocalization;
    [HideInInspector]
    public float timer;

    public float waitingTime;
    
    public bool hiddenTask_;

    public bool showOnSide = true;

    [HideInInspector]
    public bool initedFromSave;

    /// <summary>
    /// The stored values are WAITING 0, FAILED 1 and SUCCESS 2, so reordering the members changes
    /// how stored values are read.
    /// </summary>
    [System.Serializable]
    public enum TaskResult
    {
        WAITING,        
        FAILED,
        SUCCESS
    }
    //execution events
    //on task done it should return TaskResult.SUCCESS if success and FAILED if fail
    public virtual TaskResult isTaskFinished()
    {
        taskResult = TaskResult.SUCCESS;
        return taskResult;
    }

    public virtual void onTaskStart()
    {
        // After setFromSave, the saved result and timer survive the start; nothing in this class
        // clears initedFromSave, so later starts also skip the reset.
        if (!initedFromSave)
        {
            taskResult = TaskResult.WAITING;
            timer = 0;
        }
    }

    public virtual void onTaskEnd()
    {
        taskResult = TaskResult.SUCCESS;
    }

    public virtual void updateTask(float fixedDelta)
    {
        
    }

    public string getTaskName()
    {     
        return taskName;
    }

    public string getTaskNameFromDocLoc()
    {
        DataLocalizationText dl = GlobalDataContainer.It.gameTexts.getByNameInCategory(taskNameLocalization.Name, taskNameLocalization.CatName);
        if (dl != null)
            return dl.getText();
        return taskName; //sthing goes wrong, take the backup of taskname
    }


    public virtual string getTaskDesc()
    {
        DataLocalizationText dl = GlobalDataContainer.It.gameTexts.getByNameInCategory(taskDesc.Name, taskDesc.CatName);
        if (dl != null)
            return dl.getText();
        return "No desc for base task";
    }

    public virtual bool hiddenTask()
    {
        return hiddenTask_;
    }

    public virtual void setFromSave()
    {
        initedFromSave = true;
    }
}
