/*
 * Pauses the game through the scenario controller held by the base action when entered, and
 * completes at once.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "Action Pause Game", menuName = "Scenario/Action/Pause Game")]
public class ScenarioActionPauseGame : ScenarioAction
{
    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);
        scenarioController.PauseGame();
    }

    public override bool IsCompleted()
    {
        return true;
    }

    public override string GetElementDescription()
    {
        return "Pause game";
    }
}
