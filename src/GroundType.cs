/*
 * Asset describing one kind of ground: a numeric typeID, a display name, an enum category and
 * work-point costs for several dig sizes.
 */
using UnityEngine;
using System;

[Serializable][CreateAssetMenu(menuName = "HellAssets/Data/GroundType")]
public class GroundType : ScriptableObject{
	[Serializable]
	public enum GroundTypeEnum
	{
		GTE_EMPTY = 0,
		GTE_SOIL = 1,
		GTE_METAL = 2,
		GTE_COAL = 3,
		GTE_STEEL = 4,
		GTE_GREEN_CRYSTAL = 5,
		GTE_BLUE_CRYSTAL = 6,
		GTE_BATTLE_ROYALE_DARK = 7,
		GTE_BATTLE_ROYALE_RED = 8,
	}

	public int typeID;
	public string groundName;
	public GroundTypeEnum type;

	[Header("Workpoints Dig Costs")]
	public int workPointsToDig_Default;
	public int workPointsToDig_Small;
	public int workPointsToDig_Medium;
	public int workPointsToDig_Big;

	/// <summary>
	/// Every category except empty and dark battle-royale ground counts as diggable.
	/// </summary>
	public bool isDiggable(){return type != GroundTypeEnum.GTE_EMPTY && type != GroundTypeEnum.GTE_BATTLE_ROYALE_DARK;}	

	public int getType(){return typeID;}

	public string getName(){return groundName;}
}
