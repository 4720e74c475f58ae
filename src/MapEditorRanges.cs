using UnityEngine;

/// <summary>
/// Scriptable object ranges used for custom brushes. Each value is the weight of the resource with the same index.
/// </summary>
[CreateAssetMenu(menuName = ("HellAssets/Data/MapEditor/MapEditorRanges"))]
public class MapEditorRanges : ScriptableObject
{
    public int[] ranges;
}
