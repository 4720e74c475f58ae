/*
 * Maps one ground type to its default tile, its dug tile and its rotation-specific tiles.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

[System.Serializable]
public class TileWithRotation
{
	public TileGroundType Tile;
	public CrystalRotation Rotation;
	public int UsedTilesRanges;
}

[CreateAssetMenu (menuName = "HellAssets/Data/ResourceMapCellData")]
public class ResourceMapCellData : ScriptableObject
{
	public GroundType groundType;
	public TileGroundType defaultCell;
	public TileGroundType usedOnDig;
	public TileGroundType[] usedTiles;
	public TileWithRotation[] TilesWithRotation;
	public int[] usedTilesRanges;
	public int[] usedTilesRanges2;
	public int[] usedTilesRanges3;
	public bool randomRotation;

	/// <summary>
	/// The int overload of Range excludes 16, so the result is 0..15. That splits into four bands
	/// of four, making each right angle equally likely; for example, 9 gives 180.
	/// </summary>
	public float getRandomRotZ ()
	{
		int randVal = UnityEngine.Random.Range (0, 16);
		if (randVal < 4)
		{
			return 0;
		}
		else if (randVal < 8)
		{
			return 90;
		}

		else if (randVal < 12)
		{
			return 180;
		}
		else
		{
			return 270;
		}
	}

	/// <summary>
	/// Returns the first entry with the requested rotation whose UsedTilesRanges is at least
	/// resourceValue. If none qualifies, the last array entry is returned whatever its rotation. An
	/// empty array throws on that final index.
	/// </summary>
	internal TileBase GetRotatedTileFor (CrystalRotation crystalRotation, float resourceValue)
	{
		TileBase lower = null;
		for (int i = 0; i < TilesWithRotation.Length; i++)
		{
			if (TilesWithRotation[i].Rotation == crystalRotation)
			{
				if (lower == null)
					lower = TilesWithRotation[i].Tile;
				if (resourceValue <= TilesWithRotation[i].UsedTilesRanges)
					return TilesWithRotation[i].Tile;

			}
		}
		lower = TilesWithRotation[TilesWithRotation.Length - 1].Tile;
		return lower;
	}
}
