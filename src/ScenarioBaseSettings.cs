/*
 * Per-scenario start data: the map, glow sprites, character spawn timing and cap, starting
 * buildings and characters, and a music playlist.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu (menuName = "HellAssets/Data/Scenario/ScenarioBaseSettings")]
public class ScenarioBaseSettings : ScriptableObject
{
	public string scenarioName;
	public MapDataInfo scenarioMap;
	public MapRandomSpriteGroup spriteGlowGroup;
	public float baseMinimumSpawnTimeForNewChar;
	public float baseMaximumSpawnTimeForNewChar;

	public int maxCharacters = 100;
	public int scenarioID = 0;

	public int scenarioStartBuildingsCount;
	public CharacterParameters[] scenarioStartCharacters;
	public BuildingToAdd[] toAddBuildings = null;

	public MusicPlaylistByScenario scenarioPlaylist;
}

/// <summary>
/// One building placed at scenario start: the construction asset and its map position.
/// </summary>
[System.Serializable]
public class BuildingToAdd
{
	public SpriteConstruction costruction;
	public Vector2 position;
}
