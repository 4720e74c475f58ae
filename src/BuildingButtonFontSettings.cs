/*
 * Asset pairing a TextMeshPro font with a size, created from the asset menu.
 */
using UnityEngine;
using TMPro;

[CreateAssetMenu(menuName ="HellAssets/Data/FontSettings")]
public class BuildingButtonFontSettings : ScriptableObject
{
    public TMP_FontAsset newFontFamily;
    public int newSize;
}
