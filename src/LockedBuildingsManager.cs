/*
 * Keeps a duplicate-free list of locked constructions plus one lock reason shared by all of them,
 * and registers itself as the global manager in Awake. Save turns the list into construction IDs,
 * and Load rebuilds it from those IDs through the global building catalogue.
 */
using System.Collections.Generic;
using UnityEngine;

public class LockedBuildingsManager : MonoBehaviour
{
	[SerializeField]
	private List<SpriteConstruction> _lockedBuildings = new List<SpriteConstruction>();

	private string _reason = string.Empty;

	private void Awake()
	{
		// Unity's object check counts a destroyed manager as absent. Only the first live instance
		// registers.
		if (!GlobalDataContainer.It.LockedBuildingsManager)
		{
			GlobalDataContainer.It.LockedBuildingsManager = this;
		}
	}
	
	public string GetLockReason ()
	{
		return _reason;
	}

	public void SetLockReason(string reasonMessage)
	{
		_reason = reasonMessage;
	}

	public void LockBuildings (SpriteConstruction[] buildingsToLock)
	{
		foreach (SpriteConstruction buildingToLock in buildingsToLock)
		{
			// The Contains check keeps each construction once, so locking it twice needs only one
			// unlock.
			if (!_lockedBuildings.Contains(buildingToLock))
			{
				_lockedBuildings.Add(buildingToLock);
			}
		} 
	}

	public void UnlockBuildings(SpriteConstruction[] buildingsToUnlock)
	{
		foreach (SpriteConstruction buildingToUnlock in buildingsToUnlock)
		{
			// Removing a construction that is not locked does nothing.
			_lockedBuildings.Remove(buildingToUnlock);
		}
	}

	public bool CheckIfIsLocked(SpriteConstruction construction)
	{
		return _lockedBuildings.Contains(construction);
	}



	public LockedBuildingsInfo Save ()
	{
		LockedBuildingsInfo info = new LockedBuildingsInfo();

		info.LockedBuildingsIDs = new List<int>();

		foreach (SpriteConstruction construction in _lockedBuildings )
		{
			info.LockedBuildingsIDs.Add(construction.constructionID);
		}

		info.Reason = _reason;

		return info;
	}


	public void Load (LockedBuildingsInfo info)
	{
		// A null save leaves the current locks and reason untouched.
		if (info == null)
			return;

		// Load replaces rather than merges, so locks made before loading are dropped.
		_lockedBuildings.Clear();

		foreach ( int id in info.LockedBuildingsIDs )
		{
			_lockedBuildings.Add(GlobalDataContainer.It.mainSettings.AllBuildings.getConstructionByID(id));
		}

		_reason = info.Reason;
	}
}
