/*
 * Base selection info component. Its virtual defaults describe an object that is selectable but
 * fills no panel, has no character, building or state controller, and allows neither walking nor
 * digging on action. Subclasses override only what applies to them.
 */
using System;
using UnityEngine;

public class GameObjectInfo : BaseComponentCacheBehaviour
{
    public GameObjectType type;

    public virtual void setDataForInfoPanel(UnityEngine.Object p)
    {
        
    }

    public virtual bool isObjectSelectable() { return true; }

    public virtual void setDataForSelectedInfoPanel(SelectedInfoPanelsController p)
    {
        
    }
    public virtual void udpateSelectedInfoPanel(SelectedInfoPanelsController p)
    {
        
    }

    public virtual Vector2 getPosForSelectionIndicator()
    {
        // By default the indicator sits one unit above the cached transform's position, and z is
        // dropped.
        return transformCached.position + new Vector3(0f, 1f, 0f);
    }

    public virtual Character getCharacter()
    {
        return null;
    }
    public virtual ConstructionObject getBuilding()
    {
        return null;
    }
    public virtual bool isCharacter()
    {
        // isCharacter follows getCharacter, so overriding getCharacter alone is enough.
        if (getCharacter() == null)
            return false;

        return true;
    }
    public virtual bool canWalkOnAction()
    {
        return false;
    }
    public virtual bool canDigOnAction()
    {
        return false;
    }

    public virtual StateController getStateController()
    {
        return null;
    }
}
