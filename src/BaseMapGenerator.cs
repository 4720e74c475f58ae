/*
 * Builds a tile map inside the MapGrid asset and places resource groups in it. generate checks the
 * minimum size and seeds a generator. It then fills the interior randomly with base soil or empty
 * around a soil border, carves an empty start pocket above a soil floor, and smooths the result
 * with neighbour-count passes. Finally it grows resource groups over base-soil tiles and hands the
 * grid to setEmptyGround and updateWalkable. Every method reads and writes map.grid through the
 * same index, x * columnsCount + y. updateResources re-runs only the resource step on an existing
 * grid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

[CreateAssetMenu(menuName = "HellAssets/MapGenerators/BaseMapGenerator")]
public class BaseMapGenerator : ScriptableObject {
	/// <summary>
	/// generate leaves the map untouched when either grid dimension is below this size.
	/// </summary>
	public Vector2Value minMapSize;

	public MapGrid map;

	public bool randomSeed;
	/// <summary>
	/// Compared against prng.Next(0, 100), so 45 makes roughly 45 percent of interior cells start
	/// as base soil.
	/// </summary>
	public int fillPercent;

	public Vector2Int startPos;
	/// <summary>
	/// The start pocket spans startPos.x - half to startPos.x + half - 1, so the default 6 clears
	/// 12 columns.
	/// </summary>
	public int startPosWidthHalf = 6;
	public int startPosHeight = 5;

	/// <summary>
	/// Number of full smoothing passes that generate runs over the grid.
	/// </summary>
	public int smoothCount = 2;
	public GroundType empty;
	public GroundType baseSoil;

	/// <summary>
	/// Each entry is placed in array order, and later entries can overwrite earlier ones on the
	/// same tile; null skips resource placement.
	/// </summary>
	public GroundTypeForAddInfo[] additionalGrounds;

	[Serializable]
	public class GroundTypeForAddInfo{
		public GroundType resourceType;
		/// <summary>
		/// One value is picked at random per tile, and its index also picks the dig cost: 0 Small,
		/// 1 Medium, any other Big.
		/// </summary>
		public float[] resourceValues;

		/// <summary>
		/// Steps come from the int overload of Random.Range, whose maximum is exclusive.
		/// </summary>
		public int minRadiusBetweenGroups;
		public int maxRadiusBetweenGroups;

		public int minSingleGroupCount;
		/// <summary>
		/// Limits the recursion depth of one group and also scales the chance that it keeps
		/// spreading.
		/// </summary>
		public int maxSingleGroupCount;
	}

	/// <summary>
	/// Counts non-empty tiles among the up to eight in-bounds neighbours, so edge cells see at most
	/// 5 and corners 3. Smoothing updates the grid in place, so cells earlier in a pass already
	/// show their new state when later cells are counted.
	/// </summary>
	int GetMooreSurroundingTiles(int x, int y) {
		int wallCount = 0;

		for (int neighbourX = x - 1; neighbourX <= x + 1; neighbourX++) {
			for (int neighbourY = y - 1; neighbourY <= y + 1; neighbourY++) {
				if (neighbourX >= 0 && neighbourX < map.columnsCount && neighbourY >= 0 && neighbourY < map.rowsCount) {
					if (neighbourX != x || neighbourY != y) {
						wallCount += (map.grid[neighbourX * map.columnsCount + neighbourY].groundType != empty) ? 1 : 0;
					}
				}
			}
		}
		return wallCount;
	}
	/// <summary>
	/// Returns the in-bounds neighbours whose ground is base soil; addGroupAt uses them as
	/// candidates for spreading a group.
	/// </summary>
	List<Vector2Int> GetSurroundingTiles(int x, int y) {
		List<Vector2Int> groundPos = new List<Vector2Int>();

		for (int neighbourX = x - 1; neighbourX <= x + 1; neighbourX++) {
			for (int neighbourY = y - 1; neighbourY <= y + 1; neighbourY++) {
				if (neighbourX >= 0 && neighbourX < map.columnsCount && neighbourY >= 0 && neighbourY < map.rowsCount) {
					if (neighbourX != x || neighbourY != y) {
						if (map.grid[neighbourX * map.columnsCount + neighbourY].groundType == baseSoil) {
							groundPos.Add(new Vector2Int(neighbourX, neighbourY));
						}
						
					}
				}
			}
		}
		return groundPos;
	}

	public virtual void generate() {
		if (map.columnsCount < minMapSize.value.x || map.rowsCount < minMapSize.value.y) {
			return;
		}
		// With randomSeed, Time.time is used; otherwise the float's hash of map.seed makes the
		// terrain fill repeat for the same seed. Resource placement uses UnityEngine.Random and
		// does not depend on this seed.
		float seed;
		if (randomSeed) {
			seed = Time.time;
		} else {
			seed = (float)map.seed;
		}
		System.Random prng = new System.Random(seed.GetHashCode());
		map.grid = new GroundCellHolder[map.columnsCount * map.rowsCount];

		for (int x = 0; x < map.columnsCount; x++) {
			for (int y = 0; y < map.rowsCount; y++) {
				map.grid[x * map.columnsCount + y] = new GroundCellHolder();
				map.grid[x * map.columnsCount + y].resource = empty;

				// Outer ring cells are set to base soil regardless of the random fill.
				if (x == 0 || x == map.columnsCount - 1 || y == 0 || y == map.rowsCount - 1) {//obramowanie z glebi
					map.grid[x * map.columnsCount + y].groundType = baseSoil;
					map.grid[x * map.columnsCount + y].digPoints = baseSoil.workPointsToDig_Default;
				} else {
					map.grid[x * map.columnsCount + y].groundType = (prng.Next(0, 100) < fillPercent) ? baseSoil : empty;
					// Interior dig points follow the chosen type, so empty cells take the empty
					// type's default.
					map.grid[x * map.columnsCount + y].digPoints = map.grid[x * map.columnsCount + y].groundType.workPointsToDig_Default;
				}
			}
		}

		//przygotowanie glowne glebi
		for (int x = startPos.x - startPosWidthHalf; x < (startPos.x + startPosWidthHalf); x++) {
			// Marks the start pocket rows, startPos.y up to startPos.y + startPosHeight - 1, as
			// empty, replacing whatever the random fill put there.
			for (int y = startPos.y; y < (startPos.y + startPosHeight); y++) {
				map.grid[x * map.columnsCount + y] = new GroundCellHolder();
				map.grid[x * map.columnsCount + y].groundType = empty;
				map.grid[x * map.columnsCount + y].resource = empty;
			}
		}
		//przygotowanie podziemi glebi
		for (int x = startPos.x - startPosWidthHalf; x < (startPos.x + startPosWidthHalf); x++) {
			// The floor under the pocket is startPosHeight * 0.5 truncated, so the default 5 gives
			// 2 rows, startPos.y - 2 and startPos.y - 1.
			for (int y = startPos.y - (int)((float)startPosHeight * 0.5f); y < startPos.y; y++) {
				map.grid[x * map.columnsCount + y] = new GroundCellHolder();
				map.grid[x * map.columnsCount + y].groundType = baseSoil;
				map.grid[x * map.columnsCount + y].digPoints = baseSoil.workPointsToDig_Default;
				map.grid[x * map.columnsCount + y].resource = empty;
			}
		}
		//wygaszanie pustych "mrowisk"
		for (int i = 0; i < smoothCount; i++) {
			// Rule per cell: more than 4 solid neighbours gives soil, fewer than 4 gives empty,
			// and exactly 4 keeps the cell. For example, 5 solid neighbours turn an empty cell
			// into soil. The pocket and floor are not exempt from these passes.
			for (int x = 0; x < map.columnsCount; x++) {
				for (int y = 0; y < map.rowsCount; y++) {
					int mooreCount = GetMooreSurroundingTiles(x, y);

					if (x == 0 || x == map.columnsCount - 1 || y == 0 || y == map.rowsCount - 1) {//obramowanie z glebi
						map.grid[x * map.columnsCount + y].groundType = baseSoil;
						map.grid[x * map.columnsCount + y].digPoints = baseSoil.workPointsToDig_Default;
					} else if (mooreCount > 4) {
						map.grid[x * map.columnsCount + y].groundType = baseSoil;
						map.grid[x * map.columnsCount + y].digPoints = baseSoil.workPointsToDig_Default;
					} else if (mooreCount < 4) {
						map.grid[x * map.columnsCount + y].groundType = empty;
						map.grid[x * map.columnsCount + y].digPoints = 0;
					}

				}
			}
		}
		// Runs after smoothing, so groups only land on tiles that are still base soil.
		if (additionalGrounds != null) {
			foreach (GroundTypeForAddInfo info in additionalGrounds) {
				addRandomlyGroundType(info);
			}
		}
		map.setEmptyGround(empty);

		map.updateWalkable();
	}

	/// <summary>
	/// Sets resource to null rather than to the empty type, and resets the value to 0.
	/// </summary>
	void clearResources() {
		for (int x = 0; x < map.columnsCount; x++) {
			for (int y = 0; y < map.rowsCount; y++) {
				map.grid[x * map.columnsCount + y].resource = null;
				map.grid[x * map.columnsCount + y].resourceValue = 0;
			}
		}
	}

	/// <summary>
	/// Unlocks only base-soil tiles; tiles of other ground types keep their locked state.
	/// </summary>
	public void clearLockedTiles(){
		for (int x = 0; x < map.columnsCount; x++) {
			for (int y = 0; y < map.rowsCount; y++) {
				if (map.grid[x * map.columnsCount + y].groundType == baseSoil){
					map.grid[x * map.columnsCount + y].locked = false;
				}
			}
		}

	}

	/// <summary>
	/// Keeps the terrain and rebuilds only the resources. Resetting base-soil dig points first
	/// removes the cost that earlier groups added.
	/// </summary>
	public void updateResources() {
		clearResources();
		//custom groups
		for (int x = 0; x < map.columnsCount; x++) {
			for (int y = 0; y < map.rowsCount; y++) {
				if (map.grid[x * map.columnsCount + y].groundType == baseSoil) {
					map.grid[x * map.columnsCount + y].digPoints = baseSoil.workPointsToDig_Default;
				}
			}
		}
		if (additionalGrounds != null) {
			foreach (GroundTypeForAddInfo info in additionalGrounds) {
				addRandomlyGroundType(info);
			}
		}
	}

	/// <summary>
	/// Tries a group at sparse grid points. Rows advance by the random step plus the loop's own
	/// increment, and columns by the step alone. For example, min 3 and max 6 move y by 4 to 6 and
	/// x by 3 to 5. Clamping to the count ends each loop.
	/// </summary>
	public void addRandomlyGroundType(GroundTypeForAddInfo typeInfo) {
		
		int x = 0;
		while (x < map.columnsCount) {
			for (int y = 0; y < map.rowsCount; y++) {
				addGroupAt(x, y, typeInfo, 0);
				y += Random.Range(typeInfo.minRadiusBetweenGroups, typeInfo.maxRadiusBetweenGroups);
				if (y >= map.rowsCount) {
					y = map.rowsCount;
				}
			}
			x += Random.Range(typeInfo.minRadiusBetweenGroups, typeInfo.maxRadiusBetweenGroups);
			if (x >= map.columnsCount) {
				x = map.columnsCount;
			}
		}
	}

	/// <summary>
	/// Adds the resource's size-specific cost to the base soil default; for example, Small 10 plus
	/// default 20 gives 30.
	/// </summary>
	int getPointsForType(GroundType type_, int index) {
		if (index == 0) {
			return type_.workPointsToDig_Small + baseSoil.workPointsToDig_Default;
		} else if (index == 1) {
			return type_.workPointsToDig_Medium + baseSoil.workPointsToDig_Default;
		} else {//Big
			return type_.workPointsToDig_Big + baseSoil.workPointsToDig_Default;
		}
	}

	/// <summary>
	/// Marks this tile if it is base soil, then gives each base-soil neighbour a chance to join at
	/// the next level. The chance is clamp(0.1 * max - 0.1 * level, 0.02, 0.5). With max 4, the
	/// chances are 0.4, 0.3, 0.2 and 0.1 for levels 0 to 3, and level 4 returns at once. Tiles that
	/// already hold a resource are still base soil and can be overwritten.
	/// </summary>
	void addGroupAt(int x, int y, GroundTypeForAddInfo info, int level) {

		// A maxSingleGroupCount of 0 or less places nothing at all.
		if (level >= info.maxSingleGroupCount) { return; }

		if (map.grid[x * map.columnsCount + y].groundType == baseSoil) {
			map.grid[x * map.columnsCount + y].resource = info.resourceType;
			int resourceIndex = Random.Range(0, info.resourceValues.Length);
			map.grid[x * map.columnsCount + y].resourceValue = info.resourceValues[resourceIndex];
			map.grid[x * map.columnsCount + y].digPoints = getPointsForType(info.resourceType, resourceIndex);
		}

		List<Vector2Int> surround = GetSurroundingTiles(x, y);
		for (int i = 0; i < surround.Count; i++) {
			float chance = Random.Range(0.0f, 1.0f);
			float ch = Mathf.Clamp((float)info.maxSingleGroupCount * 0.1f - ((float)level * 0.1f), 0.02f, 0.5f);
			if (chance <= ch) {
				addGroupAt(surround[i].x, surround[i].y, info, level + 1);
			}
		}
	}
}
