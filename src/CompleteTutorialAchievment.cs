/*
 * Unlocks a Steam achievement when a configured tutorial scenario finishes and every listed
 * tutorial stat is at least 1. It listens to the static scenario-finished event between Init and
 * Destroy.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(menuName = "HellAssets/Achievments/CompleteTutorialAchievment")]
public class CompleteTutorialAchievment : Achievment
{
	public override void Init(SteamAchievmentHandler handler)
	{
		_handler = handler;
		ScenarioController.OnScenarioFinishedStatic += HandleScenarioFinished;
	}

	public override void Destroy()
	{
		ScenarioController.OnScenarioFinishedStatic -= HandleScenarioFinished;
	}

	private void HandleScenarioFinished(ScenarioConfig currentScenario)
	{
		bool hasTutorialScenario = false;
		ScenarioConfig[] tutorialConfigs = this._tutorialConfigs;
		for (int i = 0; i < tutorialConfigs.Length; i++)
		{
			ScenarioConfig config = tutorialConfigs[i];
			if (config == currentScenario)
			{
				hasTutorialScenario = true;
			}
		}
		if (!hasTutorialScenario)
		{
			return;
		}
		// Stats are read through the global SteamAchievmentHandler rather than _handler. An empty
		// stat list passes this check.
		string[] tutorialStats = this._tutorialStats;
		for (int j = 0; j < tutorialStats.Length; j++)
		{
			string statId = tutorialStats[j];
			if (GlobalDataContainer.It.SteamAchievmentHandler.GetIntStat(statId) < 1)
			{
				hasTutorialScenario = false;
			}
		}
		if (!hasTutorialScenario)
		{
			return;
		}
		UnlockAchievment();
	}

	/// <summary>
	/// The context menu entry lets the unlock run from the inspector. It still does nothing without
	/// Steam or once _isAchieved is set.
	/// </summary>
	[ContextMenu("Test Fire Achievment")]
	private void UnlockAchievment()
	{
		if (!SteamManager.Initialized)
		{
			return;
		}
		if (this._isAchieved)
		{
			return;
		}
		this._isAchieved = false;
		this._handler.SetAchievment(this._apiName);
	}

	public override void OnUpdate()
	{
	}
	
	[SerializeField] private ScenarioConfig[] _tutorialConfigs;

	[SerializeField] private string[] _tutorialStats;
}
