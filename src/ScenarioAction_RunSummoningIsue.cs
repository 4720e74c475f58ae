/*
 * On entry, sets the summoning issue time in the hell progress controller to 120 if option A was
 * chosen in the random event controller, or to 1 otherwise. It then completes at once.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "Action RunSummoningIsue", menuName = "Scenario/Action/RunSummoningIsue")]
public class ScenarioAction_RunSummoningIsue : ScenarioAction
{
    public override string GetElementDescription()
    {
        return "RunSummoningIsue";
    }
    public override bool IsCompleted()
    {
        return true;
    }
    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);
        if (GlobalDataContainer.It.RandomEventCtrl.ChoosedOption == RandomEventController.OptionChoosed.OptionA)
        {
            GlobalDataContainer.It.hellProgressController.RandomEventsSummoningIsueTime = 120;
        }
        else
        {
            GlobalDataContainer.It.hellProgressController.RandomEventsSummoningIsueTime = 1;
        }
    }
}
