/*
 * Asset that names the construction roles a building-slot layout serves and the element prefabs
 * for its center, bottom and card sections.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/BuildingPanel/BuildingSlotPreset")]
public class BuildingSlotSpecificPreset : ScriptableObject
{
    public List<BaseConstruction.BuildingRole> role=new List<BaseConstruction.BuildingRole>();
    public BuildingSlotSwappableElement baseCenterSection;
    public BuildingSlotSwappableElement bottomSection;
    public BuildingSlotSwappableElement cardCountElement;
    /// <summary>
    /// Matches when the construction's role is in the list.
    /// </summary>
    public virtual bool shouldShow(BaseConstruction constr) {

        if (role.Contains(constr.role))
        {
            return true;
        }

        return false;
    }
}
