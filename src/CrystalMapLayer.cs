/*
 * Draws crystal resource tiles, choosing each tile by the cell's rotation and resource amount, and
 * pairs each placed crystal with a blocker element on a neighbouring cell. init and
 * onResourceAdded go through TrySetTile, which places tiles and creates blockers; updateTilemap
 * only redraws changed tiles and never adds blockers. Cells are read from the flat grid at
 * columnsCount * x + y, so with 10 columns cell (2, 3) is index 23.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
using ZalvaTor.HellArchitect.Map;

public class CrystalMapLayer : BaseMapLayer
{
    /// <summary>
    /// Blocker elements keyed by the cell's grid index, so a crystal holds at most one entry and
    /// later calls can tell whether its blocker still exists.
    /// </summary>
    Dictionary<int, BlockMapElement> blockElements = new Dictionary<int, BlockMapElement>();
    public bool isBlue;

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
                    // A cell that has no tile on this layer but still holds some resource keeps
                    // the tile it already shows instead of being cleared.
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
        // Takes the shared map info before the scan, since TrySetTile reads the grid through it.
        map = GlobalDataContainer.It.mapInfo;
        for (int i = 0; i < map.map.columnsCount; i++)
        {
            for (int j = 0; j < map.map.rowsCount; j++)
            {
                TrySetTile(i, j);            
            }
        }
        refreshTilemap();
    }

    public override void onResourceAdded(Vector3 position)
    {
        // The float position is truncated to a cell, so (4.8, 7.2) becomes (4, 7), before the base
        // handler runs.
        TrySetTile((int)position.x, (int)position.y);
        base.onResourceAdded(position);
    }

    /// <summary>
    /// Places a tile only where this layer has one and it differs; a crystal cell whose blocker
    /// element is still on the map keeps it, while one whose blocker was dug away gets a new one.
    /// </summary>
    private void TrySetTile(int i, int j)
    {
        var cell = map.map.grid[map.map.columnsCount * i + j];
        var cl = getTileFor(cell);
        
        Vector3Int doodlePos = new Vector3Int();
        
        // Nothing happens when this layer has no tile for the cell or the shown tile already
        // matches, so repeated calls on an unchanged cell never reach the blocker code.
        if (tilemap.GetTile(new Vector3Int(i, j, 0)) != cl && cl != null)
        {
            

            doodlePos.x = i;
            doodlePos.y = j;
            doodlePos.z = 0;
            tilemap.SetTile(doodlePos, null);
            tilemap.SetTile(doodlePos, cl);

            var mapBlocker = GlobalDataContainer.It.map.blockerLayer;
            var hash = map.map.columnsCount * i + j;
            // A stored element that still exists is kept; a missing or destroyed one is dropped
            // first, because Dictionary.Add below throws on a key already present.
            if (blockElements.TryGetValue(hash, out var keptElement) && keptElement != null)
                return;
            blockElements.Remove(hash);
            
            // Up places the blocker one row below, Down one row above, Left one column right and
            // Right one column left; a crystal at (4, 7) rotated Up blocks (4, 6). Any other
            // rotation gets no blocker.
            if (cell.GetRotation() == CrystalRotation.Up)
            {
                var blockElement = mapBlocker.addBlockElements(new Vector2[]{new Vector2(doodlePos.x, doodlePos.y - 1)}, false, null, cell.GetRotation());
                blockElements.Add(hash, blockElement);
            }
            else if (cell.GetRotation() == CrystalRotation.Down)
            {
                var blockElement = mapBlocker.addBlockElements(new Vector2[]{new Vector2(doodlePos.x, doodlePos.y + 1)}, false, null, cell.GetRotation());
                blockElements.Add(hash, blockElement);
            }
            else if (cell.GetRotation() == CrystalRotation.Left)
            {
                var blockElement = mapBlocker.addBlockElements(new Vector2[]{new Vector2(doodlePos.x + 1, doodlePos.y)}, false, null, cell.GetRotation());
                blockElements.Add(hash, blockElement);
            }
            else if (cell.GetRotation() == CrystalRotation.Right)
            {
                var blockElement = mapBlocker.addBlockElements(new Vector2[]{new Vector2(doodlePos.x - 1, doodlePos.y)}, false, null, cell.GetRotation());
                blockElements.Add(hash, blockElement);
            }
        }
    }

    public override TileBase getTileFor(GroundCellHolder cell)
    {
        // Dug cells never show a crystal, whatever resource they held.
        if (cell.digged)
            return null;
        
        if (cell.resource == layerData.groundType)
        {
            // Without a tile set and its thresholds, every matching cell uses the default tile.
            if (layerData.usedTiles == null || layerData.usedTilesRanges == null ||
                layerData.usedTiles.Length == 0)
                return layerData.defaultCell;
            else
            {
                // Upward crystals pick by inclusive thresholds: with ranges {10, 50}, a value of
                // 30 fails the first test and passes the second, giving usedTiles[1], while 51
                // gives usedTiles[2]. Other rotations are resolved by the layer data.
                if (cell.GetRotation() == CrystalRotation.Up)
                {
                    if (cell.resourceValue <= layerData.usedTilesRanges[0])
                        return layerData.usedTiles[0];
                    if (cell.resourceValue <= layerData.usedTilesRanges[1])
                        return layerData.usedTiles[1];
                    return layerData.usedTiles[2];
                }
                else
                    return layerData.GetRotatedTileFor(cell.GetRotation(), cell.resourceValue);
            }
        }

        return null;
    }
}
