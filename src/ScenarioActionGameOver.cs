/*
 * Ends the game: on entry it gives the game over screen the localized reason set on the asset and
 * then shows the screen. IsCompleted always returns false, so the scenario never moves past this
 * action.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "Game Over : ", menuName = "Scenario/Action/Game Over : ")]
public class ScenarioActionGameOver : ScenarioAction
{
    [Tooltip("Reason to display to player, wy he lost")]
    public ObjectLocalizedText _gameOverReasonText;

    public override string GetElementDescription()
    {
        if(_gameOverReasonText != null)
        return "Sets given text, as the reason for game over";

        return "Please fill in Game Over Reason Text";
    }

    /// <summary>
    /// Called, when it "enters action" or rather acts on it
    /// </summary>
    /// <param name="fromSave"></param>
    public override void OnEnter(bool fromSave = false)
    {
        // The reason is set before showing, so the screen opens with it already in place.
        GlobalDataContainer.It.GameOverScreen.SetReason(_gameOverReasonText);

        GlobalDataContainer.It.GameOverScreen.showScreen();
    }

    public override bool IsCompleted()
    {
        return false;
    }
}
