/*
 * An asset base whose virtual doTask returns true here, plus a public IsFinished flag.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/TaskControl/TaskMiddleware")]
public class TaskMiddleware : ScriptableObject
{
    public bool IsFinished = false;
    public virtual bool doTask(TasksController tasksController)
    {
        return true;
    }
}
