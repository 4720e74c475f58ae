/*
 * Shows the ground panel for a selected tile, loading that tile's cell data first.
 */
using System;
using UnityEngine;

public class GroundGameObjectInfo : GameObjectInfo
{
    public TileDynamicInfo currentGround;

    public override void setDataForInfoPanel(UnityEngine.Object p)
    {
        base.setDataForInfoPanel(p);
    }

    public override void setDataForSelectedInfoPanel(SelectedInfoPanelsController p)
    {
        base.setDataForSelectedInfoPanel(p);

        // Cell data and panel text are set before the other panels are hidden and this panel is
        // toggled on.
        p.groundPanel.setCellData(currentGround.cellInfo);
        p.groundPanel.setPanelData();
        p.hideAll();
        p.groundPanel.TogglePanel(true);
    }
}
