/*
 * Paints battle royale zones onto the tilemap. While the global controller is active, a cell with
 * a positive dark value gets the dark tile; otherwise a cell with a positive red value gets the
 * red tile, tinted with that tile's color. Every other cell is cleared. init clears both zone
 * values in the grid unless BattleRoyaleController.Loaded is true, and then repaints.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class BattleRoyaleMapLayer : BaseMapLayer
{
    [SerializeField] private TileBase darkTile;
    [SerializeField] private TileBase redTile;

    [SerializeField] private GroundType darkGroundType;
    [SerializeField] private GroundType redGroundType;

    public override void updateTilemap()
    {
        bool activeBattleRoyale = GlobalDataContainer.It.BattleRoyaleController.Active;
        map = GlobalDataContainer.It.mapInfo;
        for (int x = 0; x < map.map.columnsCount; x++)
        {
            for (int y = 0; y < map.map.rowsCount; y++)
            {
                var mapCell = map.map.grid[map.map.columnsCount * x + y];
                var tilePosition = new Vector3Int(x, y, 0);
                // Dark takes precedence, so a cell with both values positive shows the dark tile.
                if (activeBattleRoyale && mapCell.battleRoyaleDark > 0)
                {
                    // The serialized tiles must be MapCell assets; any other TileBase makes this
                    // cast throw InvalidCastException.
                    var tile = (MapCell)darkTile;
                    tilemap.SetTile(tilePosition, tile);
                    tilemap.SetColor(tilePosition, tile.color);
                }
                else if (activeBattleRoyale && mapCell.battleRoyaleRed > 0)
                {
                    var tile = (MapCell)redTile;
                    tilemap.SetTile(tilePosition, tile);
                    tilemap.SetColor(tilePosition, tile.color);
                }
                else
                {
                    // When the controller is inactive, every cell is cleared whatever its zone
                    // values are.
                    tilemap.SetTile(tilePosition, null);
                }
            }
        }

        refreshTilemap();
    }
    /// <summary>
    /// Left empty so that digging places no tile on this layer.
    /// </summary>
    public override void onDig(int x, int y)
    {

    }
    public override void init()
    {
        // When Loaded is true, the zone values already in the grid are kept and only repainted.
        if(BattleRoyaleController.Loaded == false)
        {
            map = GlobalDataContainer.It.mapInfo;
            for (int x = 0; x < map.map.columnsCount; x++)
            {
                for (int y = 0; y < map.map.rowsCount; y++)
                {
                    var mapCell = map.map.grid[map.map.columnsCount * x + y];
                    mapCell.battleRoyaleDark = 0;
                    mapCell.battleRoyaleRed = 0;
                }
            }
        }

        updateTilemap();
    }
}
