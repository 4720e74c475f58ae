using UnityEngine;

/// <summary>
/// Class defining how a tile is handled when using map editor. It is used to easily add new stuff to map engine without major rewrites
/// </summary>
public class MapEditorLayer : MonoBehaviour
{
    public ResourceMapCellData layerData;

    /// <summary>
    /// Function returning tile for specific map grid cell.
    /// </summary>
    public virtual UnityEngine.Tilemaps.TileBase getTileFor(GroundCellHolder cell)
    {

        if (cell.groundType == layerData.groundType)
        {
            return layerData.defaultCell;
        }
        if (cell.resource == layerData.groundType)
        {
            return layerData.defaultCell;
        }
        return null;
    }

   
}
