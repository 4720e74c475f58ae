/*
 * The base scenario. On init it starts the scenario's music and copies the character limit and
 * spawn-time range into the main settings. For a new game, not a loaded one, it also places the
 * starting buildings and the starting characters. updateScenario is an empty hook for subclasses.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScenarioControlBase : MonoBehaviour
{
    public ScenarioBaseSettings baseSettings;

    public virtual void updateScenario(float fixedDelta) { }

    public virtual void onInitScenario() {
        GlobalDataContainer.It.audioManager.trySetMusicScenario(baseSettings.scenarioPlaylist);
        GlobalDataContainer.It.audioManager.musicPlayer.init();
        GlobalDataContainer.It.mainSettings.maxCharacters = baseSettings.maxCharacters;
        GlobalDataContainer.It.mainSettings.baseMinimumSpawnTimeForNewChar = baseSettings.baseMinimumSpawnTimeForNewChar;
        GlobalDataContainer.It.mainSettings.baseMaximumSpawnTimeForNewChar = baseSettings.baseMaximumSpawnTimeForNewChar;

        if (!GlobalDataContainer.It.mainSettings.loadedGame) {
            // Places the first scenarioStartBuildingsCount entries of toAddBuildings, so that
            // count must not exceed the array's length.
            for (int i = 0; i < baseSettings.scenarioStartBuildingsCount; i++)
            {
                BuildingToAdd con = baseSettings.toAddBuildings[i];
                GlobalDataContainer.It.constrMgr.addInstantConstruction(con.position, con.costruction, con.costruction.addToBuildingList);
            }

            Vector2Int pos = new Vector2Int(0, 0);
            List<int> freeIndexes = new List<int>();
            int posCount = GlobalDataContainer.It.charsInstancer.getPositionsCount();
            Vector2Int[] positions = GlobalDataContainer.It.charsInstancer.getStartPositions();
            for (int i = 0; i < posCount; i++)
            {
                freeIndexes.Add(i);
            }
            // Characters take random start positions without repeats until every position is used,
            // and then the pool refills. With 3 positions and 5 characters, the first three
            // positions are distinct, and the last two are distinct from each other. When there
            // are starting characters, at least one start position must exist.
            for (int i = 0; i < baseSettings.scenarioStartCharacters.Length; i++)
            {
                pos = getRandomNotRepeat(positions, freeIndexes);

                GlobalDataContainer.It.charsInstancer.addCharacterToSystem(pos, false, false, baseSettings.scenarioStartCharacters[i]);
                if (freeIndexes.Count == 0)
                {
                    for (int j = 0; j < posCount; j++)
                    {
                        freeIndexes.Add(j);
                    }
                }
            }
        }

    }

    /// <summary>
    /// Picks a random slot from the free list and removes it, so the same position cannot be
    /// returned again until the caller refills the list.
    /// </summary>
    private Vector2Int getRandomNotRepeat(Vector2Int[] positions, List<int> freeIndexes)
    {
        int index = Random.Range(0, freeIndexes.Count);
        int realIndex = freeIndexes[index];
        freeIndexes.RemoveAt(index);
        return positions[realIndex];
    }
}
