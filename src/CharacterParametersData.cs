/*
 * Holds every playable character's parameters and chooses which one spawns next. Each pick
 * rebuilds a cached pool of characters not yet in a saved list. It may free previously used basic
 * characters when none remain. It then decides whether a legend may spawn, based on the current
 * legend ratio and on a required building being present. Random selection walks the pool to a
 * random index among either the legend or the basic entries.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/CharacterParametersData")]
public class CharacterParametersData : ScriptableObject
{
	/// <summary>
	/// One list instance, cleared and refilled by getCharactersNotInList. The pool variable and
	/// getRandomLegend() read whatever the last refill left in it.
	/// </summary>
	private List<CharacterParameters> charactersNotInList = new List<CharacterParameters>();
	public List<CharacterParameters> CharactersNotInList => charactersNotInList;

	[Tooltip("Postacie dostepne w grze")]
	public List<CharacterParameters> characters;

	[SerializeField] private BaseConstruction buildingNeededForLegendSpawn;

	/// <summary>
	/// With no legends present, a roll of 0 to 99 is compared with noLegendsSpawnChance. When
	/// legends are 10% or more of all characters, the result is false. Otherwise the chance is
	/// (total % 10) * 10, with 0 mapped to 100. The building check is applied last.
	/// </summary>
	public bool calculateIfSpawnLegendAbsolute()
	{
		//count chars
		float legendsTotal = 0;
		float charsTotal = 0;
		float charsTotalAll = 0;
		bool result = false;

		foreach (var character in GlobalDataContainer.It.charsMgr.characters)
		{
			if (character is LegendCharacter)
				legendsTotal++;
			else
				charsTotal++;

			charsTotalAll++;
		}

		var randomChance = Random.Range(0, 100);
		if (legendsTotal <= 0)
		{
			if (randomChance <= GlobalDataContainer.It.mainSettings.noLegendsSpawnChance)
			{
				result = true;
			}
		}
		else
		{
			var percentageOfLegendsTable = legendsTotal / charsTotalAll;
			if (percentageOfLegendsTable >= 0.1f)
			{
				//false
			}
			else
			{
				var frRemainder = charsTotalAll % 10; // 195 -> 5
				var tableOfBIGLiteraWidoczne = (int)(frRemainder * 10); //50
				if (tableOfBIGLiteraWidoczne == 0)
					tableOfBIGLiteraWidoczne = 100;

				randomChance = Random.Range(0, 100);
				// For example, 23 characters give a remainder of 3 and a limit of 30. The rolls 0
				// to 30 pass, which is 31 of 100.
				result = randomChance <= tableOfBIGLiteraWidoczne;
			}
		}

		return checkLegendBuildingInGame() && result;
	}

	public CharacterParameters getRandomCharacterWithLegendFactor(List<CharacterSavedData> charactersAlreadySpawned)
	{
		var chance = Random.Range(0f, 1f);
		bool canSpawnLegend = calculateIfSpawnLegendAbsolute();

		// Refills charactersNotInList. The pool variable below refers to that same list.
		getCharactersNotInList(charactersAlreadySpawned);
		var pool = charactersNotInList;
		var savedPool = GlobalDataContainer.It.charsMgr.CharacterUsedBlockingPool;

		// When only legends are left, non-legend entries are dropped from the blocking pool. The
		// recursive call refills the shared list in place, so pool sees the result even though the
		// return value is discarded.
		if (!pool.Exists(c => !(c is LegendParameters)))
		{
			//if we dont have any new characters, spawn ones that can be spawned again (remove non-legend chars from blockingPool)
			for (int i = 0; i < savedPool.Count; i++)
			{
				if (!savedPool[i].isLegend)
				{
					savedPool.Remove(savedPool[i]);
					// Steps back because Remove shifts the next element into slot i.
					i--;
				}
			}

			getRandomCharacterWithLegendFactor(savedPool); //refresh pool
		}

		if (canSpawnLegend)
		{
			//getLegend
			var legendSpawned = getRandomLegend(pool);
			if (legendSpawned != null)
				return legendSpawned;
		}

		// Also used when no legend can spawn, or when getRandomLegend found none.
		return GetRandomBasicCharacter(pool);
	}

	/// <summary>
	/// Counts the non-legends, picks k in [0, count), and returns the k-th non-legend. For [A, L,
	/// B, C] with k = 1, A uses up the counter and B is returned. With no non-legends,
	/// Random.Range(0, 0) returns 0 and the method returns null.
	/// </summary>
	public CharacterParameters GetRandomBasicCharacter()
	{
		var counter = 0;
		for (var i = 0; i < characters.Count; i++)
		{
			if (!(characters[i] is LegendParameters))
				counter++;
		}

		counter = Random.Range(0, counter);
		for (var i = 0; i < characters.Count; i++)
		{
			if (!(characters[i] is LegendParameters))
			{
				// Post-decrement: an entry is returned only when the counter was already 0 before
				// this step.
				if (counter-- > 0) continue;
				return characters[i];
			}
		}

		return null;
	}

	public CharacterParameters GetRandomBasicCharacter(List<CharacterParameters> pool)
	{
		var counter = 0;
		for (var i = 0; i < pool.Count; i++)
		{
			if (!(pool[i] is LegendParameters))
				counter++;
		}

		counter = Random.Range(0, counter);
		for (var i = 0; i < pool.Count; i++)
		{
			if (!(pool[i] is LegendParameters))
			{
				if (counter-- > 0) continue;
				return pool[i];
			}
		}

		Debug.LogWarning("No more available characters");
		return null;
	}

	public CharacterParameters getRandomLegend(List<CharacterParameters> pool)
	{
		var counter = 0;
		for (var i = 0; i < pool.Count; i++)
		{
			if (pool[i] is LegendParameters)
				counter++;
		}

		counter = Random.Range(0, counter);
		for (var i = 0; i < pool.Count; i++)
		{
			if (pool[i] is LegendParameters)
			{
				if (counter-- > 0) continue;
				LegendParameters lp = (LegendParameters) pool[i];
				// When this legend is skipped, the counter is -1, so the next legend in the pool
				// is returned instead. If it was the last one, the method falls through to null.
				if (GlobalDataContainer.It.scenarioController.currentScenario.name.ToLower().Contains("sandbox") &&
				    lp.charName.ToLower().Contains("dalai"))
					continue;
				
				return lp;
			}
		}

		Debug.LogWarning("No more available legend characters");
		return null;
	}

	public CharacterParameters getRandomLegend()
	{
		return getRandomLegend(charactersNotInList);
	}

	public CharacterParameters GetCharacterParameters(int id)
	{
		// Returns null for indexes past the end and for empty slots.
		if (id >= characters.Count || characters[id] == null)
			return null;

		return characters[id];
	}

	public int GetCharacterId(CharacterParameters parameters)
	{
		for (int i = 0; i < characters.Count; i++)
		{
			if (characters[i] == parameters)
			{
				return i;
			}
		}

		// Not-found returns 0, the same as the first character.
		return 0;
	}

	public List<CharacterParameters> getCharactersNotInList(List<CharacterSavedData> saved)
	{
		charactersNotInList.Clear();

		//try find important chars that are not in saved list
		//only these chars can spawn
		for (int i = 0; i < characters.Count; i++)
		{
			bool found = false;
			for (int j = 0; j < saved.Count; j++)
			{
				// Compares the asset name with the string stored in the saved data.
				if (characters[i].name == saved[j].characterParameters)
				{
					found = true;
					break;
				}
			}

			if (!found)
				charactersNotInList.Add(characters[i]);
		}

		return charactersNotInList;
	}

	private bool checkLegendBuildingInGame()
	{
		// Without a configured building, legends can never spawn.
		if (buildingNeededForLegendSpawn == null)
			return false;
		
		List<ConstructionObject> cObj = GlobalDataContainer.It.constrMgr.constructions;
		for (int i = 0; i < cObj.Count; i++)
		{
			if (cObj[i].construct == buildingNeededForLegendSpawn)
				return true;	
		}
    
		return false;
	}
}
