/*
 * Holds one live instance of a preset: the center, character-card and bottom elements spawned from
 * its prefabs under shared section transforms. Create spawns each section whose prefab exists and
 * accepts the construction. Modify re-feeds data to every spawned element and spawns sections that
 * were skipped before but now apply. Turning on, turning off and page changes are forwarded to
 * every spawned element.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BuildingSlotSpecifcPresetSpawned : MonoBehaviour
{
    public BuildingSlotSpecificPreset preset;
    public Transform CenterSectionTransform;
    public Transform SinnerCardSectionTransform;
    public Transform ButtonSectionTransform;

    /// <summary>
    /// Roles this instance has been created for; Create adds each new role once.
    /// </summary>
    public List<BaseConstruction.BuildingRole> additionalRoles = new List<BaseConstruction.BuildingRole>();

    public List <BuildingSlotSwappableElement> elementsSpawned = new() ;

    public OnHoverTipWindow tipWindow;
    public void Create(BaseConstruction constr) {

        if (!additionalRoles.Contains(constr.role)) {
            additionalRoles.Add(constr.role);
        }
        if (preset.baseCenterSection!=null && preset.baseCenterSection.CanBeShowed(constr)) {
            // Local scale is saved before parenting and restored after, so the prefab's own scale
            // survives SetParent. The center element keeps its world position when parented and is
            // then moved to the parent's origin, while the other sections parent with
            // worldPositionStays false.
            BuildingSlotSwappableElement centerElementObj = Instantiate(preset.baseCenterSection);
            Vector3 originalCenterElementScale = centerElementObj.transform.localScale;
            elementsSpawned.Add(centerElementObj);
            elementsSpawned[elementsSpawned.Count - 1].transform.SetParent(CenterSectionTransform);
            centerElementObj.transform.localScale = originalCenterElementScale;
            centerElementObj.transform.localPosition = Vector3.zero;
            elementsSpawned[elementsSpawned.Count - 1].setData(constr);
        }
        if (preset.cardCountElement != null && preset.cardCountElement.CanBeShowed(constr))
        {
            BuildingSlotSwappableElement centerElementObj = Instantiate(preset.cardCountElement);
            Vector3 originalCenterElementScale = centerElementObj.transform.localScale;
            elementsSpawned.Add(centerElementObj);
            elementsSpawned[elementsSpawned.Count - 1].transform.SetParent(SinnerCardSectionTransform,false) ;
            centerElementObj.transform.localScale = originalCenterElementScale;
            elementsSpawned[elementsSpawned.Count - 1].setData(constr);
        }

        if (preset.bottomSection != null && preset.bottomSection.CanBeShowed(constr)) {
            BuildingSlotSwappableElement centerElementObj = Instantiate(preset.bottomSection);
            Vector3 originalCenterElementScale = centerElementObj.transform.localScale;
            elementsSpawned.Add(centerElementObj);
            elementsSpawned[elementsSpawned.Count - 1].transform.SetParent(ButtonSectionTransform,false);
            centerElementObj.transform.localScale = originalCenterElementScale;
            elementsSpawned[elementsSpawned.Count - 1].setData(constr);
        }
    }
    /// <summary>
    /// Stores the window as well, so sections spawned later by Modify receive it too.
    /// </summary>
    public void setTipWindowForChildren(OnHoverTipWindow newTipWindow) {
        tipWindow = newTipWindow;
        foreach (BuildingSlotSwappableElement spawnedElem in elementsSpawned)
        {
            spawnedElem.setTipWindow(newTipWindow);
        }
    }

    /// <summary>
    /// Existing elements are updated but never removed, even when they no longer accept the
    /// construction; TurnOn filters them instead.
    /// </summary>
    public void Modify(BaseConstruction constr) { 
        foreach(BuildingSlotSwappableElement spawnedElem in elementsSpawned) {
            spawnedElem.setData(constr);
        }
        SpawnSectionIfMissing(preset.baseCenterSection, CenterSectionTransform, constr);
        SpawnSectionIfMissing(preset.cardCountElement, SinnerCardSectionTransform, constr);
        SpawnSectionIfMissing(preset.bottomSection, ButtonSectionTransform, constr);
    }

    private void SpawnSectionIfMissing(BuildingSlotSwappableElement prefab, Transform parent, BaseConstruction constr) {
        // A section counts as present when any element of this instance sits directly under that
        // parent, so this path adds at most one element per parent.
        if (prefab == null || !prefab.CanBeShowed(constr) || elementsSpawned.Exists(e => e.transform.parent == parent))
            return;
        BuildingSlotSwappableElement elem = Instantiate(prefab);
        Vector3 originalScale = elem.transform.localScale;
        elementsSpawned.Add(elem);
        // worldPositionStays is true only for the center section, matching Create.
        elem.transform.SetParent(parent, parent == CenterSectionTransform);
        elem.transform.localScale = originalScale;
        if (parent == CenterSectionTransform)
            elem.transform.localPosition = Vector3.zero;
        elem.setData(constr);
        // Needed because setTipWindowForChildren ran before this element existed.
        elem.setTipWindow(tipWindow);
    }
    public void TurnOff() {
        foreach (BuildingSlotSwappableElement spawnedElem in elementsSpawned)
        {
            spawnedElem.turnOff();
        }
    }

    public void TurnOn() {
        foreach (BuildingSlotSwappableElement spawnedElem in elementsSpawned)
        {
            // Called with no argument, so each element judges the construction it last received.
            if (spawnedElem.CanBeShowed())
                spawnedElem.turnOn();
        }
    }

    internal void OnSecondPageActived()
    {
        foreach (BuildingSlotSwappableElement spawnedElem in elementsSpawned)
        {
            spawnedElem.OnSecondPageActived();
        }
    }

    internal void OnSecondPageDeactivated()
    {
        foreach (BuildingSlotSwappableElement spawnedElem in elementsSpawned)
        {
            spawnedElem.OnSecondPageDeactivated();
        }
    }
}
