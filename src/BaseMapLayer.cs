/*
 * Mirrors the shared map grid onto a Tilemap. init stores the global map info and sets one tile
 * per cell. updateTilemap later rewrites only the cells whose tile has changed, and
 * UpdateTilemapDelayed puts that rewrite off by a number of frames. getTileFor picks the tile for
 * each cell: the base version gives layerData.defaultCell to cells whose ground type matches this
 * layer's and null to all others. updateTilemap reads the map that init stores. Cell (x, y) reads
 * grid[columnsCount * x + y], so with 10 columns, cell (2, 3) reads grid[23].
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Tilemaps;

public class BaseMapLayer : MonoBehaviour {
    public ResourceMapCellData layerData;
    public Tilemap tilemap;
    private TilemapRenderer tileRender;
    [HideInInspector]
    public MapDataInfo map;
    private Coroutine updateDelayedRoutine;

    protected virtual void Awake() {
        tileRender = tilemap.GetComponent<TilemapRenderer>();
    }

    public virtual void refreshTilemap() {
        tilemap.RefreshAllTiles();
    }

    public virtual void setActive(bool active_) {
        tileRender.enabled = active_;
    }

    public void UpdateTilemapDelayed(int frameDelay)
    {
        // Stopping the pending routine means only the latest request runs, so repeated calls
        // within the delay restart the wait.
        if (updateDelayedRoutine != null)
        {
            StopCoroutine(updateDelayedRoutine);
        }
        updateDelayedRoutine = StartCoroutine(UpdateDelayedRoutine(frameDelay));
    }

    IEnumerator UpdateDelayedRoutine(int frameDelay)
    {
        // With a frameDelay of 0 or less the loop never yields, so updateTilemap runs at once,
        // inside StartCoroutine.
        for (int i = 0; i < frameDelay; i++)
        {
            yield return null;
        }
        updateTilemap();
    }

    public virtual void updateTilemap() {
        for (int x = 0; x < map.map.columnsCount; x++) {
            for (int y = 0; y < map.map.rowsCount; y++) {
                var newTile = getTileFor(map.map.grid[map.map.columnsCount * x + y]);
                var oldTile = tilemap.GetTile(new Vector3Int(x, y, 0));
                // Cells that already hold the right tile are left alone, which avoids needless
                // tile writes.
                if (oldTile != newTile) {
                    tilemap.SetTile(new Vector3Int(x, y, 0), null);
                    tilemap.SetTile(new Vector3Int(x, y, 0), getTileFor(map.map.grid[map.map.columnsCount * x + y]));    
                }
            }
        }
        refreshTilemap();
    }

    public virtual void setTileActive(bool active) {
        tileRender.enabled = active;
    }

    public virtual void onDig(int x, int y) {
        tilemap.SetTile(new Vector3Int(x, y, 0), layerData.usedOnDig);
        tilemap.RefreshTile(new Vector3Int(x, y, 0));
    }

    public virtual void init() {
        map = GlobalDataContainer.It.mapInfo;
        for (int x = 0; x < map.map.columnsCount; x++){
            for (int y = 0; y < map.map.rowsCount; y++) {
                tilemap.SetTile(new Vector3Int(x, y, 0), getTileFor(map.map.grid[x * map.map.columnsCount + y]));
            }
        }
        refreshTilemap();
    }

    public virtual TileBase getTileFor(GroundCellHolder cell) {
        if(cell.groundType == layerData.groundType) {
            return layerData.defaultCell;
        } else {
            return null;
        }
    }

    public virtual void onResourceAdded(Vector3 position) {
        // The casts truncate toward zero: position (3.7, 2.2) refreshes cell (3, 2), and -0.5 maps
        // to 0.
        var vector3Int = new Vector3Int((int)position.x, (int)position.y, 0);
        tilemap.RefreshTile(vector3Int);
    }
}
