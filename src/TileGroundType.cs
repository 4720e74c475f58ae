/*
 * Tile base that only adds a reference to a ground type for tiles derived from it.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class TileGroundType : TileBase
{
    public GroundType groundType;
    
}
