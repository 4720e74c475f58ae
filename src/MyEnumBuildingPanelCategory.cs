using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One building type's look in the building panel: its icon, the backgrounds of its labels and
/// slots, and its localized header and description.
/// </summary>
[CreateAssetMenu(menuName = "HellAssets/Data/ConstructionControl/BuildingPanelCategory")]
public class MyEnumBuildingPanelCategory : ScriptableObject
{
    public BuildingType.Type _Value;
    public Sprite IconSprite;
    public List<Sprite> BackgroundSprites = new List<Sprite>();
    public List<Sprite> SlotSprite = new List<Sprite>();
    public ObjectLocalizedText localizedHeader;
    public ObjectLocalizedText localizedDesc;

    public string GetHeader()
    {
        return localizedHeader.getText();
    }
}
