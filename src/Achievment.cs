/*
 * Abstract base for achievement assets: a subclass gets the Steam handler in Init, reacts through
 * OnUpdate, drops its subscriptions in Destroy, and GetIsActive reports the cached flag.
 */
using UnityEngine;

public abstract class Achievment : ScriptableObject
{
	[SerializeField] protected string _apiName = string.Empty;

	[SerializeField] protected bool _isAchieved;

	protected SteamAchievmentHandler _handler;

	
	public abstract void Init(SteamAchievmentHandler handler);

	
	public abstract void OnUpdate();

	
	public abstract void Destroy();
	
	public bool GetIsActive()
	{
		return this._isAchieved;
	}
}
