/*
 * Task middleware that scans the controller's characters awaiting tasks and skips each one not in
 * any critical state. For the rest it reads the need status of evacuation, tiredness, hunger and
 * thirst, in that order, and it always returns true.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/TaskControl/CritisStateMiddleware")]
public class CriticStatesMiddleware : TaskMiddleware
{
    public override bool doTask(TasksController tasksController)
    {
        for (int i = 0; i < tasksController.todoChars.Count; i++)
        {
            Character ch = tasksController.todoChars[i];
            if(!ch.isInAnyCriticalState())
                continue;
            
            CharacterNeedsController needsController = ch.needsControl;

            // task for critical evacuation
            int isCritical = needsController.getNeedStatus(CharacterNeedType.EVACUATION);
            // getNeedStatus returns an int, and any nonzero value counts as critical for that
            // need.
            if (isCritical != 0)
            {
            }
            
            // task for sleep
            isCritical = needsController.getNeedStatus(CharacterNeedType.TIREDNESS);
            if (isCritical != 0)
            {
            }
            
            // task for eat
            isCritical = needsController.getNeedStatus(CharacterNeedType.HUNGER);
            if (isCritical != 0)
            {
            }
            
            // task for drink
            isCritical = needsController.getNeedStatus(CharacterNeedType.THIRST);
            if (isCritical != 0)
            {
            }
        }

        return true;
    }
}
