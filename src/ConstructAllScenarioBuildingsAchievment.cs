/*
 * Unlocks a Steam achievement when a building is constructed and the construction manager reports
 * every construction done. This only happens when the configured scenario asset carries one of the
 * two sandbox names in the check.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Achievments/ConstructAllScenarioBuildingsAchievment")]
public class ConstructAllScenarioBuildingsAchievment : Achievment
{
	public override void Init(SteamAchievmentHandler handler)
	{
		this._handler = handler;
		BaseConstruction.OnBuildingConstructed += this.HandleBuildingConstructed;
	}
	
	public override void Destroy()
	{
		BaseConstruction.OnBuildingConstructed -= this.HandleBuildingConstructed;
	}
	
	private void HandleBuildingConstructed(BaseConstruction obj)
	{
		if (this._scenarioToWorkWith.name != "ScenarioData_Sandbox" && this._scenarioToWorkWith.name != "ScenarioData_Sandbox_UpdatedSteamAchivement")
		{
			return;
		}
		// The full check runs after each constructed building, so the unlock fires on the building
		// that completes the set.
		bool allConstructed = GlobalDataContainer.It.constrMgr.GetIsAllConstructionsConstructed();
		if (allConstructed)
		{
			this.UnlockAchievment();
		}
	}
	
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
		Debug.LogError("Firing all constructed achievment");
		this._isAchieved = false;
		this._handler.SetAchievment(this._apiName);
	}
	
	public override void OnUpdate()
	{
	}
	
	[SerializeField]
	private ScenarioConfig _scenarioToWorkWith;
}
