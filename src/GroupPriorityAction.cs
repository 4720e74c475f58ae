/*
 * Runs a set of actions as one PriorityAction.
 */
using UnityEngine;

public class GroupPriorityAction : PriorityAction
{
    public BaseAction[] actionsList;

    public int currentIndex;
    public bool sequencial = true;

    public override bool act(StateController stateController)
    {
        if (!sequencial)
        {
            // Stops at the first false, so earlier actions run again on the next call.
            foreach (BaseAction action in actionsList)
            {
                if (!action.act(stateController))
                    return false;
            }

            return true;
        }

        if (currentIndex >= actionsList.Length)
            return true;

        // In sequential mode one action runs per call; with three succeeding actions, calls return
        // false, false, true, and currentIndex stays on the last action.
        var result = actionsList[currentIndex].act(stateController);

        if (result && currentIndex == actionsList.Length - 1)
            return true;

        if (result)
            currentIndex++;

        return false;
    }
}
