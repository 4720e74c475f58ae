/*
 * Draws evil plant growth on each cell, picking a tile by plant type and growth stage and
 * mirroring it by the cell's rotation index. A cache of the last drawn stage per cell lets
 * updateTilemap rewrite only cells whose stage changed. init must run first, since it creates that
 * cache and performs the first full draw.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class EvilPlantMapLayer : BaseMapLayer
{
    [System.Serializable]
    public struct EvilPlantTiles
    {
        public TileBase[] Tiles;
    }
    [SerializeField]
    private EvilPlantTiles[] tiles;

    /// <summary>
    /// Last drawn evilPlant value per cell, indexed [x, y]; 0 means no tile is shown.
    /// </summary>
    private int[,] mapCache;

    /// <summary>
    /// Per-cell scale, indexed by evilPlantRot; a negative axis mirrors the tile along that axis.
    /// </summary>
    private static Vector3[] _TileScale = new Vector3[]
    {
        new Vector3(1, 1, 1),
        new Vector3(-1, 1, 1),
        new Vector3(1, -1, 1),
        new Vector3(-1, -1, 1)
    };

    public override void updateTilemap()
    {
        map = GlobalDataContainer.It.mapInfo;
        for (int x = 0; x < map.map.columnsCount; x++)
        {
            for (int y = 0; y < map.map.rowsCount; y++)
            {
                var cell = map.map.grid[map.map.columnsCount * x + y];
                if (cell.evilPlant != mapCache[x, y])
                {
                    var pos = new Vector3Int(x, y, 0);
                    // Stage n uses the (n - 1)th tile of the type's set, so stage 3 of type 0
                    // draws tiles[0].Tiles[2]; the entry must be a MapCell for the cast to
                    // succeed.
                    if (cell.evilPlant > 0)
                    {
                        var tile = (MapCell)tiles[cell.evilPlantType].Tiles[cell.evilPlant - 1];
                        tilemap.SetTile(pos, tile);
                        // The mirror is applied only when a plant first appears on an empty cell,
                        // so later growth stages keep that orientation.
                        if (mapCache[x, y] == 0)
                        {
                            Matrix4x4 rotation = Matrix4x4.TRS(
                                Vector3.zero,
                                Quaternion.identity,
                                _TileScale[cell.evilPlantRot]);
                            tilemap.SetTransformMatrix(pos, rotation);
                        }
                    }
                    else
                    {
                        tilemap.SetTile(pos, null);
                    }
                    tilemap.RefreshTile(pos);
                }
                // Stored for every cell, changed or not, so the next call compares against what is
                // now drawn.
                mapCache[x,y] = cell.evilPlant;
            }
        }
    }

    public override void onDig(int x, int y)
    {
        var cell = map.map.grid[map.map.columnsCount * x + y];
        if (cell.evilPlant > 0)
        {
            // Clearing the stage and redrawing removes the tile; cells without a plant are left
            // alone.
            cell.evilPlant = 0;
            updateTilemap();
        }
    }

    public override void init()
    {
        map = GlobalDataContainer.It.mapInfo;
        mapCache = new int[map.map.columnsCount, map.map.rowsCount];
        for (int x = 0; x < map.map.columnsCount; x++)
        {
            for (int y = 0; y < map.map.rowsCount; y++)
            {
                // All cached stages start at 0, so the first update draws every cell that already
                // has a plant.
                mapCache[x, y] = 0;
            }
        }
        updateTilemap();
    }
}
