/*
 * Tracks one resource type in a Steam integer stat and marks the achievement reached once the stat
 * passes a threshold. Init stores the handler, reads the current state and subscribes to both
 * resource events. Both events lead into HandleResourceGenerated, which adds each positive gain to
 * the stat through the handler. Destroy removes both subscriptions.
 */
using Steamworks;
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Achievments/CollectGlobalResourceAchievment")]
public class CollectResourceAchievment : Achievment
{
	public override void Init(SteamAchievmentHandler handler)
	{
		// The handler must be set before CheckIfAchieved runs, because that check queries it.
		this._handler = handler;
		this._isAchieved = this.CheckIfAchieved();
		ConstructionProduct.OnResourceManufactured += this.HandleResourceGenerated;
		ResourcesController.OnResourceAdded += this.HandleResourceAdded;
	}

	public override void OnUpdate()
	{
	}

	public override void Destroy()
	{
		ConstructionProduct.OnResourceManufactured -= this.HandleResourceGenerated;
		ResourcesController.OnResourceAdded -= this.HandleResourceAdded;
	}
	
	private bool CheckIfAchieved()
	{
		return this._handler.IsAchieved(this._apiName);
	}
	
	private void HandleResourceAdded(ResourceType type, int value)
	{
		// Direct additions have no producing construction, so null is passed on.
		HandleResourceGenerated(type, null, (float)value);
	}
	
	private void HandleResourceGenerated(ResourceType resourceType, ConstructionObject construction, float value)
	{
		if (this._isAchieved)
		{
			return;
		}
		if (value < 0f)
		{
			return;
		}
		if (!SteamManager.Initialized)
		{
			return;
		}
		if (resourceType != this._resourceType)
		{
			return;
		}
		int readStatValue = 0;
		bool result = SteamUserStats.GetStat(this._apiResourceStatName, out readStatValue);
		if (!result)
		{
			return;
		}
		// The float gain is truncated before it is added. A stat of 95 plus a gain of 7.9 gives
		// 102, and 102 > 100 unlocks. A total exactly equal to _amountToCollect does not.
		readStatValue += (int)value;
		result = _handler.SetIntStat(this._apiResourceStatName, readStatValue, false);
		if (!result)
		{
			return;
		}
		if (readStatValue > this._amountToCollect)
		{
			this._isAchieved = true;
			_handler.SaveDataToSteam();
		}
	}
	
	[SerializeField] private string _apiResourceStatName = string.Empty;

	[SerializeField] private ResourceType _resourceType = ResourceType.SUFFERING;

	[SerializeField] private int _amountToCollect = 100;
}
