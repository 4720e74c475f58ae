/*
 * On entry, asks its scenario controller to unpause the game, then reports completion straight
 * away.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Action Unpause Game", menuName = "Scenario/Action/Unpause Game")]
public class ScenarioActionUnpauseGame : ScenarioAction
{
    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);
        scenarioController.UnpauseGame();
    }
    public override bool IsCompleted()
    {
        return true;
    }
    public override string GetElementDescription()
    {
        return "Unpause game";
    }
}
