/*
 * On entry, tells the pop-up controller to show the end pop-up for the current scenario, then
 * reports completion straight away.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "Action DisplayEndPopUp", menuName = "Scenario/Action/Action DisplayEndPopUp")]
public class ScenarioAction_DisplayEndPopUp : ScenarioAction
{
    public override string GetElementDescription()
    {
        return "Will display end game popup for currently set scenario";
    }

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);
        GlobalDataContainer.It.PopUpController.HandleScenarioEndPopup();
    }

    public override bool IsCompleted()
    {
        return true;
    }
}
