/*
 * Paints every cell with one of two tiles depending on whether the cell is passable, as a view of
 * pathfinding; its dig handler does nothing.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class DebugPathFindingTileLayer : BaseMapLayer
{
    [Header("unpassable cells")]
    public TileBase blockedCell;
    public  TileBase passableCell;
    public GroundType emptyGround;

    public override void onDig(int x, int y)
    {
    }

    public override TileBase getTileFor(GroundCellHolder cell)
    { 
        if (!cell.isPassable())
            return blockedCell;

        return passableCell;
    }
}
