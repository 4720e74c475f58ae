/*
 * Task middleware asset whose step leaves the controller untouched and always reports false.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/TaskControl/DistanceTypeMiddleware")]
public class DistanceTypeMiddleware : TaskMiddleware
{
    public override bool doTask(TasksController tasksController)
    {
        return false;
    }
}
