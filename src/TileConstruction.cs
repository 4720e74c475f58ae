/*
 * Construction asset whose look is given by tilemap tiles for building and finished states, and
 * which reports itself as not sprite-based.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using TMPro;

[UnityEngine.CreateAssetMenu(menuName = "HellAssets/Data/Constructions/TileConstruction")]
public class TileConstruction : BaseConstruction
{
    [Header("Rendering info")]
    public TileBase constructionTile;
    public TileBase visualTile;

    public override bool isSpriteBased()
    {
        return false;
    }
}
