/*
 * Fulfilled once the referenced custom task reports isFinished; taskToCheck must be assigned.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/CustomToDoTasks/Conditions/CustomTaskDoneActiveCondition")]
public class CustomTaskDoneActiveCondition : CustomTaskActiveCondition
{
    public CustomTask taskToCheck;

    public override bool conditionFulfilled()
    {
        return taskToCheck.isFinished;
    }

}
