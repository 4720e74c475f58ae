/*
 * Random-event action that, on enter, sets the hell progress controller's RandomEventsFreeDevil
 * flag to true and reports itself completed at once.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "RandomEvents/Actions/DevilFreeAction", fileName = "Add DevilFree Action")]
public class RandomEventAction_DevilFree : ScenarioAction
{
    public override string GetElementDescription()
    {
        return "DevilFree";
    }

    public override bool IsCompleted()
    {
        return true;
    }

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);
 
        GlobalDataContainer.It.hellProgressController.RandomEventsFreeDevil = true;
    }
}
