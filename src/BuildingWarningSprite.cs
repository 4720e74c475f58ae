/*
 * Shows one of three warning icons on a sprite renderer (missing resources, missing sinners or no
 * path) and records the shown one in warningType. setType routes to the matching private setter,
 * setShow enables or disables the renderer, and SetPositionOfTheIcon moves the icon in local
 * space. When sr is unassigned, every setter does nothing; warningType then stays as it was.
 */
using UnityEngine;
using System;

public class BuildingWarningSprite : BaseComponentCacheBehaviour {
    public SpriteRenderer sr;
    public Sprite noResources;
    public Sprite noSinners;
    public Sprite notReachable;

    public WarningType warningType;
    public Action<WarningType> onSetPosition;
    public enum WarningType {
        NoResource,
        NoSinners,
        NoPath
    }

    public Vector2 posNoResources;
    public Vector2 posNoSinners;
    public Vector2 posNoWalkable;

    public void setType(WarningType warningType) {
        switch (warningType) {
            case WarningType.NoResource:
                setNoResources();
                break;

            case WarningType.NoSinners:
                setNoSinners();
                break;

            case WarningType.NoPath:
                setNoPath();
                break;
            // An enum value outside the three known cases changes neither the sprite nor
            // warningType.
            default:
                break;
        }
    }

    void setNoResources() {
        if (sr != null) {
            sr.sprite = noResources;
            warningType = WarningType.NoResource;
        }
    }

    void setNoSinners() {
        if (sr != null) {
            sr.sprite = noSinners;
            warningType = WarningType.NoSinners;
        }
    }

    void setNoPath() {
        if (sr != null) {
            sr.sprite = notReachable;
            warningType = WarningType.NoPath;
        }
    }

    public void SetPositionOfTheIcon(Vector2 position)
    {
        // The check compares only x and y, since the cast drops z. The write widens the Vector2
        // with z set to 0.
        if (position != (Vector2) this.transformCached.localPosition)
        {
            this.transform.localPosition = position;
        }
    }
    
    public void setShow(bool show) {
        if (sr != null) {
            if (show) {
                sr.enabled = true;
            } else {
                sr.enabled = false;
            }
        }
    }
}
