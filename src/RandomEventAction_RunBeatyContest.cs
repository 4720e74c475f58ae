/*
 * Starts the beauty contest random event by setting its timer on the hell progress controller to a
 * fixed 60; the action completes at once.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Add RunBeatyContest Action", menuName = "RandomEvents/Actions/RunBeatyContest")]
public class RandomEventAction_RunBeatyContest : ScenarioAction
{
    public override string GetElementDescription()
    {
        return "RunBeatyContest";
    }

    public override bool IsCompleted()
    {
        return true;
    }

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);

        GlobalDataContainer.It.hellProgressController.RandomEventsBeautyContestTime = 60;
    }
}
