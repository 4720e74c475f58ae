/*
 * Tile asset that draws with its own sprite, tint and optional GameObject, and carries a ground
 * type through its base class.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

[CreateAssetMenu(menuName = "HellAssets/Data/Tiles/MapCell")]
public class MapCell : TileGroundType
{
    public Sprite sprite;
    public Color color;
    public GameObject defaultGameObject;

    public override void GetTileData(Vector3Int position, ITilemap tilemap, ref TileData tileData)
    {
        // Base data is filled first so these three fields override it.
        base.GetTileData(position, tilemap, ref tileData);
        tileData.gameObject = defaultGameObject;
        tileData.color = color;
        tileData.sprite = sprite;
    }
}
