/*
 * Starts the ecology random event, choosing ecology type 1 when the player picked option A and
 * type 2 for any other option. Both branches set the same duration of 120, and the action
 * completes at once.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Add RandomEventAction_RunEcology Action", menuName = "RandomEvents/Actions/RandomEventAction_RunEcology")]
public class RandomEventAction_RunEcology : ScenarioAction
{
    public override string GetElementDescription()
    {
        return "RandomEventAction_RunEcology";
    }

    public override bool IsCompleted()
    {
        return true;
    }

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);

        // Any option other than OptionA, Null included, falls to the type 2 branch.
        if( GlobalDataContainer.It.RandomEventCtrl.ChoosedOption == RandomEventController.OptionChoosed.OptionA )
        {
            GlobalDataContainer.It.hellProgressController.RandomEventEcologyType = 1;
            GlobalDataContainer.It.hellProgressController.RandomEventEcologyTime = 120;
        }
        else
        {
            GlobalDataContainer.It.hellProgressController.RandomEventEcologyType = 2;
            GlobalDataContainer.It.hellProgressController.RandomEventEcologyTime = 120;
            }

    }
}
