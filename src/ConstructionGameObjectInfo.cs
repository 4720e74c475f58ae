/*
 * Links a ConstructionObject on the same object to selection: it opens the construction panel,
 * places the selection indicator over the building, and reports the building as selectable but not
 * walkable.
 */
using System;
using UnityEngine;

public class ConstructionGameObjectInfo : GameObjectInfo
{
    private ConstructionObject obj;

    private void OnEnable()
    {
        // Fetched again on every enable, before any panel or indicator call reads it.
        obj = GetComponent<ConstructionObject>();
    }

    public override void setDataForInfoPanel(UnityEngine.Object p)
    {
        base.setDataForInfoPanel(p);
    }

    public override Vector2 getPosForSelectionIndicator()
    {
        if (transformCached == null)
            return new Vector2(-100f, -100f);
        Vector2 v = (Vector2)transformCached.position;
        int widht = obj.construct.getBottomSize();
        int height = obj.construct.getHeight();
        // Centers the indicator horizontally near the top of the building: at (10, 5) with width 3
        // and height 2 this gives (11.5, 6.5), before the offset is added.
        v.x += widht *0.5f;
        v.y += (height-0.5f);
        v += obj.construct.seletionIndicatorOffset;

        return v;
    }

    public override void setDataForSelectedInfoPanel(SelectedInfoPanelsController p)
    {
        base.setDataForSelectedInfoPanel(p);

        p.hideAll();
        p.constructionPanel.setCurrentConstruction(obj);
        p.constructionPanel.showPanel();
        
    }
    public override void udpateSelectedInfoPanel(SelectedInfoPanelsController p)
    {
        base.udpateSelectedInfoPanel(p);
    }

    public override bool canWalkOnAction()
    {
        return false;
    }

    public override ConstructionObject getBuilding()
    {
        return obj;
    }

    public override bool isObjectSelectable() { return true; }
}
