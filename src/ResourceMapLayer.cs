/*
 * Draws resource tiles whose look depends on how much resource a cell holds. init fills the layer
 * once, optionally giving each placed tile a random z rotation; updateTilemap later redraws only
 * cells whose tile changed, without new rotation. Both finish with refreshTilemap.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class ResourceMapLayer : BaseMapLayer
{
    public override void updateTilemap()
    {
        Vector3Int doodlePos = new Vector3Int();
        for (int x = 0; x < map.map.columnsCount; x++)
        {
            for (int y = 0; y < map.map.rowsCount; y++)
            {
                var cell = map.map.grid[map.map.columnsCount * x + y];
                var cl = getTileFor(cell);
                if (tilemap.GetTile(new Vector3Int(x, y, 0)) != cl)
                {
                    // A cell with no tile on this layer that still holds some resource keeps its
                    // current tile rather than being cleared.
                    if (cl == null && cell.resource != null)
                        continue;
                    doodlePos.x = x;
                    doodlePos.y = y;
                    doodlePos.z = 0;

                    tilemap.SetTile(doodlePos, null);

                    tilemap.SetTile(doodlePos, cl);

                   
                }
                
            }
        }
        refreshTilemap();
    }

    public override void init()
    {
        Vector3Int doodlePos = new Vector3Int();
        map = GlobalDataContainer.It.mapInfo;
        for (int x = 0; x < map.map.columnsCount; x++)
        {
            for (int y = 0; y < map.map.rowsCount; y++)
            {
                var cell = map.map.grid[map.map.columnsCount * x + y];
                var cl = getTileFor(cell);
                // During the initial fill only cells that need a tile here and differ from what is
                // shown are set; empty results are skipped.
                if (tilemap.GetTile(new Vector3Int(x, y, 0)) != cl && cl != null)
                {
                    doodlePos.x = x;
                    doodlePos.y = y;
                    doodlePos.z = 0;
                    
                    tilemap.SetTile(doodlePos, null);
                    
                    tilemap.SetTile(doodlePos, cl);

                    // The random rotation is set per cell right after placing, around the z axis
                    // only.
                    if (layerData.randomRotation)
                    {
                        Quaternion tilemapRotation = Quaternion.Euler(0, 0, layerData.getRandomRotZ());
                        tilemap.SetTransformMatrix(doodlePos, Matrix4x4.TRS(Vector3.zero, tilemapRotation, Vector3.one));
                    }
                }
            }
        }
        refreshTilemap();
        
    }

    public override TileBase getTileFor(GroundCellHolder cell)
    {
        // Dug cells show nothing on this layer.
        if (cell.digged)
            return null;
        
        if (cell.resource == layerData.groundType)
        {
            // Without tiles or thresholds, every matching cell uses the default tile.
            if (layerData.usedTiles == null || layerData.usedTilesRanges == null ||
                layerData.usedTiles.Length == 0)
                return layerData.defaultCell;
            else
            {
                // Thresholds are inclusive: with ranges {10, 50}, a value of 10 gives
                // usedTiles[0], 30 gives usedTiles[1] and 51 gives usedTiles[2].
                if (cell.resourceValue <= layerData.usedTilesRanges[0])
                    return layerData.usedTiles[0];
                if (cell.resourceValue <= layerData.usedTilesRanges[1])
                    return layerData.usedTiles[1];
                return layerData.usedTiles[2];
            }
        }

        return null;
    }
}
