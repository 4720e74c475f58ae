/*
 * Asset, made from the Dlc asset menu, listing the building groups a DLC pack includes; the
 * property returns the serialized list itself, not a copy.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "BuildingsDlcPack", menuName = "Dlc/BuildingsDlcPack")]
public class BuildingsDlcPack : DlcPack
{
    [SerializeField]
    private List<ConstructionsHolder.BuildingsGroup> buildingsIncludeed = new List<ConstructionsHolder.BuildingsGroup>();

    public List<ConstructionsHolder.BuildingsGroup> BuildingsIncludeed 
    {
        get {
            return buildingsIncludeed;    
        }
    }
}
