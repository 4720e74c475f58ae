/*
 * Asset bundling game settings, a map grid and a difficulty value.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/MapDataInfo")]
public class MapDataInfo : ScriptableObject{
	public HellSettings settings;
	public MapGrid map;
	public int Difficulty;
}
