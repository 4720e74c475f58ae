/*
 * Center section element whose setData does nothing with the construction.
 */
using UnityEngine;

public class BuildingSlotCenterSectionBasic : BuildingSlotSwappableElement
{
    public new void setData(BaseConstruction construction) {
        
    }
}
