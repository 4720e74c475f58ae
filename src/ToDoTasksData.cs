/*
 * Asset that holds the task groups as one flat sequence: the groups in tasks come first, followed
 * by the groups of each SubTasks entry in list order. getTask, isEnd and getTasksCount walk that
 * sequence by index, while getForSave and setFromSave copy each task's result and timer into and
 * out of a TaskSave. clearOnStart resets every task in the sequence to WAITING with a zero timer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/ToDoTasks/ToDoTasksData")]
public class ToDoTasksData : ScriptableObject
{
    [Header("Base")]
    public float waitOffset = 2f;
    [Header("Data")]
    public List<TaskToDoGroup> tasks = new List<TaskToDoGroup>();
    public List<SubTasks> subTasks = new List<SubTasks>();

    /// <summary>
    /// Returns the group with the given name and writes its flat index to newID, or returns null
    /// and leaves newID untouched. currID counts every group passed, so a match in a sub-list gets
    /// the same index that getTask uses.
    /// </summary>
    public TaskToDoGroup getTaskByName(string name_, ref int newID)
    {
        int currID = 0;
        for (int i = 0; i < tasks.Count; i++)
        {
            if(tasks[i].name == name_)
            {
                newID = i;
                return tasks[i];
            }
            currID++;
        }

        if (subTasks.Count > 0)
        {
            for (int j = 0; j < subTasks.Count; j++)
            {
                for (int i = 0; i < subTasks[j].tasks.Count; i++)
                {
                    if (subTasks[j].tasks[i].name == name_)
                    {
                        newID = currID;
                        return subTasks[j].tasks[i];
                    }
                    currID++;
                }
            }
        }

        return null;
    }

    public TaskSave getForSave(int index)
    {
        TaskSave r = new TaskSave();
        TaskToDoGroup temp = getTask(index);

        int taskCount = temp.tasks.Length;
        // The arrays are sized by the group's task count, so a save holds one result and one timer
        // per task, in array order.
        BaseTaskToDo.TaskResult[] res = new BaseTaskToDo.TaskResult[taskCount];
        float[] timers = new float[taskCount];
        for (int i = 0; i < temp.tasks.Length; i++)
        {
            res[i] = temp.tasks[i].taskResult;
            timers[i] = temp.tasks[i].timer;
        }

        r.tasksStates = res;
        r.timers = timers;

        return r;
    }

    public void setFromSave(int index, TaskSave states)
    {
        TaskToDoGroup temp = getTask(index);

        for (int i = 0; i < temp.tasks.Length; i++)
        {
            // The save must have at least as many entries as the group has tasks. Each task's
            // setFromSave runs after its result and timer are restored.
            temp.tasks[i].taskResult = states.tasksStates[i];
            temp.tasks[i].timer = states.timers[i];
            temp.tasks[i].setFromSave();
        }
    }

    public TaskToDoGroup getTask(int id)
    {
        int currID = 0;
        // Example with 3 groups in tasks and sub-lists of 2 and 4 groups: id 4 gives
        // subTasks[0].tasks[1], id 6 gives subTasks[1].tasks[1], and any id of 9 or more returns
        // null.
        if (id < tasks.Count)
        {
            return tasks[id];
        }
        
        currID = tasks.Count;

        if (subTasks.Count > 0)
        {
            for (int i = 0; i < subTasks.Count; i++)
            {
                if (id >= currID + subTasks[i].tasks.Count)
                {
                    currID += subTasks[i].tasks.Count;
                }
                else
                {
                    int effectiveId = id - currID;
                    return subTasks[i].tasks[effectiveId];
                }
            }
            return null;
        }

        return null;
    }

    public void clearOnStart()
    {
        int tasksCount = getTasksCount();
        TaskToDoGroup temp = null;
        for (int i = 0; i < tasksCount; i++)
        {
            temp = getTask(i);
            for (int y = 0; y < temp.tasks.Length; y++)
            {
                temp.tasks[y].taskResult = BaseTaskToDo.TaskResult.WAITING;
                temp.tasks[y].timer = 0f;
            }
        }
    }

    /// <summary>
    /// True only once id is past the end of the flat sequence. With the sizes above, ids 0 to 8
    /// give false and 9 gives true.
    /// </summary>
    public bool isEnd(int id)
    {
        int currID = 0;
        if (id < tasks.Count)
        {
            return false;
        }
        
        currID = tasks.Count;

        if (subTasks.Count > 0)
        {
            for (int i = 0; i < subTasks.Count; i++)
            {
                if (id >= currID + subTasks[i].tasks.Count)
                {
                    currID += subTasks[i].tasks.Count;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }
        return true;
    }

    public int getTasksCount()
    {
        int res = tasks.Count;
        if (subTasks.Count > 0)
        {
            for (int i = 0; i < subTasks.Count; i++)
            {
                res += subTasks[i].tasks.Count;
            }
        }
        return res;
    }
}

[Serializable]
public class SubTasks
{
    public string name;
    public List<TaskToDoGroup> tasks = new List<TaskToDoGroup>();
}
