/*
 * Data asset describing a decoration: its display sprite, tilemap tile, type id and a footprint
 * size that defaults to 1 by 1.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

[System.Serializable]
[CreateAssetMenu(menuName = "HellAssets/Data/DecorationType")]
public class DecorationType : ScriptableObject
{
    public string name_;
    public int typeID = 0;
    public Sprite visual;
    public TileBase tile;

    public int width = 1;
    public int height = 1;
}
