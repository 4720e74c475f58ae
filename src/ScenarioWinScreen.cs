/*
 * Shows the win panel tied to a finished scenario and hides the rest, after turning the
 * input-inversion feature flag off. It listens for the scenario controller's finish event. It also
 * registers ShowWinScreen as a command handler that does the same for the current scenario.
 */
using System.Collections.Generic;
using Opencoding.CommandHandlerSystem;
using UnityEngine;

[System.Serializable]
public class ScenarioWinScreenData
{
    public ScenarioConfig scenario;
    public GameObject panel;
}

public class ScenarioWinScreen : MonoBehaviour
{

    public List<ScenarioWinScreenData> data;

    private void Awake()
    {
		GlobalDataContainer.It.scenarioController.OnScenarioFinished += OnScenarioFinished;
        CommandHandlers.RegisterCommandHandlers(this);
	}

    private void OnDisable()
    {
		// The container or controller may already be gone on disable, so both are checked before
		// unsubscribing.
		if (GlobalDataContainer.It != null && GlobalDataContainer.It.scenarioController != null)
		{
            GlobalDataContainer.It.scenarioController.OnScenarioFinished -= OnScenarioFinished;
		}
        CommandHandlers.UnregisterCommandHandlers(this);
	}

    [CommandHandler]
    public void ShowWinScreen(){
        OnScenarioFinished(GlobalDataContainer.It.scenarioController.currentScenario);
    }

	private void OnScenarioFinished(ScenarioConfig scenario)
	{

		var globalData = GlobalDataContainer.It;
		if (globalData != null)
		{
			var featuresController = globalData.featuresFlagsController;
			if (featuresController != null)
			{
				featuresController.Set(FeatureFlag.InvertInput, false);
			}
		}

		foreach (var swd in data)
		{
			// Scenarios are matched by equal hash codes, so a panel shows only when its scenario's
			// hash equals the finished one's.
			var isWon = swd.scenario.GetHashCode().Equals(scenario.GetHashCode());
			if (swd.panel != null)
			{
				swd.panel.SetActive(isWon);
			}
		}
	}
}
