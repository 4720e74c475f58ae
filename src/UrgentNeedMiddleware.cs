using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[CreateAssetMenu (menuName = "HellAssets/TaskControl/UrgentNeedMiddleware")]
public class UrgentNeedMiddleware : TaskMiddleware
{
	public List<Character> IdleChars {
		get {
			return idleChars;
		}
	}

	List<Character> toRemove = new List<Character> ();
	Dictionary<ConstructionObject, int> reservedBuildings = new Dictionary<ConstructionObject, int> ();
	private List<Character> idleChars = new List<Character> ();
	List<ConstructionObject> _constructions = new List<ConstructionObject> ();
	public override bool doTask (TasksController tasksController)
	{
		reservedBuildings.Clear ();

		// A fresh list is made on each call, so a reference taken from IdleChars earlier keeps the
		// old snapshot.
		idleChars = new List<Character> ();
		GlobalDataContainer.It.charsMgr.getIdleCharacters (ref idleChars);

		for (int i = 0; i < GlobalDataContainer.It.charsMgr.characters.Count; i++)
		{
			Character c = GlobalDataContainer.It.charsMgr.characters [i];

			// Only characters that are neither using a construction nor running a command are
			// considered for urgent needs.
			bool cond2 = !(c.stateController.CurrentConstruction != null);
			bool cond3 = c.stateController.currentCommand == null;
			if (cond2 && cond3)
			{
				List<CharacterNeedObject> needs = new List<CharacterNeedObject> (GetPossibleCriticalStateNeeds (c));
				if (needs.Count > 0)
				{
					List<ConstructionObject> constructions = getBuildings (needs);

					// This first pass only flags the character: buildings exist for its needs, but
					// none is reachable by path.
					if (constructions.Count > 0)
					{
						ConstructionObject co = findBestBuilding (constructions, c);
						if (co == null)
						{
							c.CantWalkToTask = true;
						}
					}

					ConstructionObject cons = GetBuildingForNeeds (needs, c);

					if(cons != null)
					{
						// Before the new building is assigned, the character's slot in every other
						// construction except its return-to construction is set back to Empty.
						foreach (var item in GlobalDataContainer.It.constrMgr.constructions)
						{
							if(item != c.stateController.currentReturnToConstruction)
							{


								var indexSlotCheck = item.getUserSlotIndex(c.stateController);
								if (indexSlotCheck != -1)
								{
									item.getUserAtSlot(indexSlotCheck).slotState = ConstructionObject.CharUsingConstruct.State.Empty;
								}
							}
						}
						GlobalDataContainer.It.charsMgr.useConstruction (cons, c, -1);

						tasksController.todoChars.Remove (c);
					}
					else
					{
						// Fallback for critical sanity: every need whose value exceeds
						// SimNeedValueToSatisfyOnSanityCritical (450 by default) becomes a
						// candidate. If a building is found, the same slot release and assignment
						// follow.
						if (c.needsControl.IsSanityCritical())
						{
							needs.Clear ();
							needs = GetCharacterNeedsUnder(c, GlobalDataContainer.It.mainSettings.SimNeedValueToSatisfyOnSanityCritical);
							cons = GetBuildingForNeeds(needs, c);

							if (cons != null)
							{
								foreach (var item in GlobalDataContainer.It.constrMgr.constructions)
								{
									if (item != c.stateController.currentReturnToConstruction)
									{
										var indexSlotCheck = item.getUserSlotIndex(c.stateController);
										if (indexSlotCheck != -1)
										{
											item.getUserAtSlot(indexSlotCheck).slotState = ConstructionObject.CharUsingConstruct.State.Empty;
										}
									}
								}
								GlobalDataContainer.It.charsMgr.useConstruction(cons, c, -1);

								tasksController.todoChars.Remove(c);
							}
						}


                        
                    }


				}
			}
		}
		toRemove.Clear ();

		// Characters with queued commands are collected first and removed afterwards, because
		// removing them inside the index loop would skip entries.
		for (int i = 0; i < tasksController.todoChars.Count; i++)
		{
			Character c = tasksController.todoChars [i];
			if (c == null)
				continue;

			if (c.stateController.commands.Count > 0)
			{
				toRemove.Add (c);
			}
		}
		foreach (var item in toRemove)
		{
			tasksController.todoChars.Remove (item);
		}



		return true;
	}

	/// <summary>
	/// Despite the name, this keeps needs strictly above value. With value 450, a need at 500 is
	/// kept and one at exactly 450 is not.
	/// </summary>
	public List<CharacterNeedObject> GetCharacterNeedsUnder (Character character, float value)
	{
		List<CharacterNeedObject> needs = new List<CharacterNeedObject> ();
		List<CharacterNeedObject> charNeeds = character.needsControl.needs;
		for (int i = 0; i < charNeeds.Count; i++)
		{
			if (charNeeds [i].currentNeedValue > value)
			{
				needs.Add (charNeeds [i]);
			}
		}

		return needs;
	}

	public List<CharacterNeedObject> GetPossibleBadStateNeeds (Character character)
	{
		return character.needsControl.getNeedsInBadState ();
	}

	public List<CharacterNeedObject> GetPossibleCriticalStateNeeds (Character character)
	{
		return character.needsControl.getNeedsInCriticalState ();
	}

	List<CharacterNeedObject> checkNeeds (Character character, List<CharacterNeedObject> result)
	{
		var sanity = character.needsControl.SanityValue;

		return result;
	}

	public ConstructionObject GetBuildingForNeeds (List<CharacterNeedObject> needs, Character character)
	{
		List<ConstructionObject> cons = getBuildings (needs);

		if (cons.Count > 0)
		{
			return findBestBuilding (cons, character);
		}
		return null;
	}

	bool checkNeedInBoundsValue (CharacterNeedObject need, float minimumValue, float maximumValue)
	{
		if (need.currentNeedValue >= minimumValue && need.currentNeedValue <= maximumValue)
			return true;
		else
			return false;
	}

	/// <summary>
	/// Returns the shared _constructions list, which is cleared and refilled on every call. Results
	/// for several needs are appended without removing duplicates, and callers must copy the list
	/// before the next call.
	/// </summary>
	public List<ConstructionObject> getBuildings (List<CharacterNeedObject> needs)
	{
		_constructions.Clear ();

		for (int i = 0; i < needs.Count; i++)
		{
			_constructions.AddRange (GlobalDataContainer.It.constrMgr.getConstructionsForNeed (needs [i]));
		}
		return _constructions;
	}

	/// <summary>
	/// Picks the reachable building with the shortest path, then frees any of its slots stuck in
	/// WaitingForFreeCharacter. Returns null when nothing is reachable.
	/// </summary>
	public ConstructionObject findBestBuilding (List<ConstructionObject> buildings, Character character)
	{
		ConstructionObject[] arrCon = buildings.ToArray ();

		ConstructionObject bestCon = findClosestBuilding (arrCon, character);
		if (bestCon == null)
		{
			return bestCon;
		}
		for (int i = 0; i < bestCon.construct.maxCharsUsingObject; i++)
		{
			if (bestCon.getUserAtSlot (i).slotState == ConstructionObject.CharUsingConstruct.State.WaitingForFreeCharacter)
			{
				bestCon.getUserAtSlot (i).slotState = ConstructionObject.CharUsingConstruct.State.Empty;
			}
		}

		return bestCon;
	}

	/// <summary>
	/// Uses straight-line distance only, with no path check; on equal distances the earlier
	/// building wins.
	/// </summary>
	public ConstructionObject findClosestBuilding (ConstructionObject[] buildings, Vector2 charPos)
	{
		float closestConstruction = float.MaxValue;
		ConstructionObject closest = null;

		for (int i = 0; i < buildings.Length; i++)
		{

			float distance = getDistance (buildings [i].pos, charPos);
			if (distance < closestConstruction)
			{
				closestConstruction = distance;
				closest = buildings [i];
			}
		}

		return closest;
	}

	/// <summary>
	/// numOfEffects counts effects with negative valuePerSec and keeps growing across buildings, so
	/// each path length is divided by the running total. For example, a 12-step path after 3 such
	/// effects scores 4. Any building without a path makes the whole call return null.
	/// </summary>
	public ConstructionObject findClosestBuildingByDistanceAndEffects (ConstructionObject[] buildings, Character character)
	{
		float closestConstruction = float.MaxValue;
		ConstructionObject closest = null;
		int numOfEffects = 0;

		for (int i = 0; i < buildings.Length; i++)
		{
			EffectOnCharAction[] effects = GlobalDataContainer.It.constrMgr.getConstructionEffects (buildings [i].construct.role, buildings [i].construct.productManagement);
			for (int k = 0; k < effects.Length; k++)
			{
				if (effects [k] == null)
				{
					continue;
				}

				if (effects [k].valuePerSec < 0)
				{
					numOfEffects++;
				}
			}
			if (buildings [i] == null) continue;
			List<Vector2> path = character.stateController.tryFindPath (character.stateController.CurrentPosition, buildings [i].pos);

			float score = -1;
			if (path != null)
			{
				score = path.Count;
			}
			else
			{
				return null;
			}
			if (numOfEffects > 0)
			{
				if (score / numOfEffects < closestConstruction)
				{
					score /= numOfEffects;
					closestConstruction = score;
					closest = buildings [i];
				}
			}

		}

		return closest;
	}

	/// <summary>
	/// Fails only when a need has buildings but none of them is reachable. Needs with no buildings,
	/// and an empty list, pass.
	/// </summary>
	public bool HasPathToEveryBuildingOfNeeds (List<CharacterNeedObject> needs, Character character)
	{
		foreach (var need in needs)
		{
			List<CharacterNeedObject> needsList = new List<CharacterNeedObject> { need };
			List<ConstructionObject> constructions = this.getBuildings (needsList);
			if (constructions.Count > 0)
			{
				ConstructionObject[] arrCon = constructions.ToArray ();
				ConstructionObject closestCon = findClosestBuilding (arrCon, character);
				if (closestCon == null)
				{
					return false;
				}
			}
		}
		return true;
	}
	/// <summary>
	/// The path length from tryFindPath serves as the distance. Null, disabled and unreachable
	/// buildings are skipped, ties keep the earlier building, and a null character returns null.
	/// </summary>
	public ConstructionObject findClosestBuilding (ConstructionObject[] buildings, Character character)
	{
		if (character == null)
			return null;

		int closestConstruction = int.MaxValue;
		ConstructionObject closest = null;


		for (int i = 0; i < buildings.Length; i++)
		{
			if (buildings [i] == null)
				continue;

			if (buildings [i].IsDisabled) continue;
			List<Vector2> path = character.stateController.tryFindPath (character.stateController.CurrentPosition, buildings [i].pos);

			if (path != null)
			{
				int distance = path.Count;
				if (distance < closestConstruction)
				{
					closestConstruction = distance;
					closest = buildings [i];
				}
			}
		}

		return closest;
	}

	public float getDistance (Vector2 from, Vector2 to)
	{
		return Vector2.Distance (from, to);
	}

}
