/*
 * Configures a statue scenario as a start building plus a list of phases. Each phase carries
 * timing, suffering thresholds, degradation settings, an upgrade cost and localized texts.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu (menuName = "HellAssets/Data/Scenario/StatueScenarioSpecialSettings")]
public class StatueScenarioSpecialSettings : ScriptableObject
{
	public int initTaskID;
	public StatuePhase[] phases;
	public int startBuildingID = 44;
	public float sufferTakeOffsetTime = 60;
}

[System.Serializable]
public class StatuePhase
{
	public int phaseBuildingID;

	[Header("dn rework")]
	public float totalPhaseTime = 200;

	public BaseConstruction constrution;
	public bool activePhase = false;
	public float sufferPerMin;
	public float nextPhaseSufferingNeed;
	public bool canDegrade;
	public float degradeTimeWait;
	public ResourcesValues upgradeCostForPhase;

	public ObjectLocalizedText localizedHeader;
	public ObjectLocalizedText localizedDescription;

	/// <summary>
	/// Refreshes both localized texts of the phase.
	/// </summary>
	public void updateLocalization ()
	{
		localizedHeader.updateText();
		localizedDescription.updateText();
	}
}
