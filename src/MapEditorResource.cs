using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
///  One resource that can be used in the editor. Can be used in brushes.
/// </summary>
[CreateAssetMenu(menuName = ("HellAssets/Data/MapEditor/MapEditorResource"))]
public class MapEditorResource : ScriptableObject
{
    public enum size
    {
        SMALL,
        MEDIUM,
        BIG,
    }
    public size Size;
    
    public MapEditorHandler.layers layer;
    public CrystalRotation Rotation;

    public TileBase usedResourceTile;
    public GroundType Type;
    public float value;
    public bool inGround = true;
}
