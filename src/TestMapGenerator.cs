/*
 * Generates the same way as the base generator but skips the smoothing passes. The raw random
 * fill, the border, the start pocket and its floor stay exactly as laid down.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[CreateAssetMenu(menuName = "HellAssets/MapGenerators/TestMapGenerator")]
public class TestMapGenerator : BaseMapGenerator {
	/// <summary>
	/// Repeats the base steps up to the start floor, then goes straight to resource placement.
	/// </summary>
	public override void generate() {
		if (map.columnsCount < minMapSize.value.x || map.rowsCount < minMapSize.value.y) {
			return;
		}
		float seed;
		if (randomSeed) {
			seed = Time.time;
		} else {
			seed = (float)map.seed;
		}
		// A fixed map.seed reproduces the terrain fill; resource groups still come from
		// UnityEngine.Random.
		System.Random prng = new System.Random(seed.GetHashCode());
		map.grid = new GroundCellHolder[map.columnsCount * map.rowsCount];

		for (int x = 0; x < map.columnsCount; x++) {
			for (int y = 0; y < map.rowsCount; y++) {
				map.grid[x * map.columnsCount + y] = new GroundCellHolder();
				map.grid[x * map.columnsCount + y].resource = empty;

				if (x == 0 || x == map.columnsCount - 1 || y == 0 || y == map.rowsCount - 1) {//obramowanie z glebi
					map.grid[x * map.columnsCount + y].groundType = baseSoil;
					map.grid[x * map.columnsCount + y].digPoints = baseSoil.workPointsToDig_Default;
				} else {
					map.grid[x * map.columnsCount + y].groundType = (prng.Next(0, 100) < fillPercent) ? baseSoil : empty;
					map.grid[x * map.columnsCount + y].digPoints = map.grid[x * map.columnsCount + y].groundType.workPointsToDig_Default;
				}
			}
		}

		//przygotowanie glowne glebi
		for (int x = startPos.x - startPosWidthHalf; x < (startPos.x + startPosWidthHalf); x++) {
			// Pocket rows start at startPos.y and, with the default height of 5, run through
			// startPos.y + 4.
			for (int y = startPos.y; y < (startPos.y + startPosHeight); y++) {
				map.grid[x * map.columnsCount + y] = new GroundCellHolder();
				map.grid[x * map.columnsCount + y].groundType = empty;
				map.grid[x * map.columnsCount + y].resource = empty;
			}
		}
		//przygotowanie podziemi glebi
		for (int x = startPos.x - startPosWidthHalf; x < (startPos.x + startPosWidthHalf); x++) {
			for (int y = startPos.y - (int)((float)startPosHeight * 0.5f); y < startPos.y; y++) {
				map.grid[x * map.columnsCount + y] = new GroundCellHolder();
				map.grid[x * map.columnsCount + y].groundType = baseSoil;
				map.grid[x * map.columnsCount + y].digPoints = baseSoil.workPointsToDig_Default;
				map.grid[x * map.columnsCount + y].resource = empty;
			}
		}
		// Groups grow over unsmoothed soil, so isolated single soil tiles can also receive
		// resources.
		if (additionalGrounds != null) {
			foreach (GroundTypeForAddInfo info in additionalGrounds) {
				addRandomlyGroundType(info);
			}
		}
		map.setEmptyGround(empty);
		map.updateWalkable();
	}
}
