/*
 * Picks and shows the preset instance for a selected construction. Existing instances are reused:
 * each is turned off, and the first whose preset accepts the construction gets the new data and is
 * turned on. Only when none matches does it pick a preset asset, by role or by falling back to the
 * DEFAULT one, and spawn a new instance, which stays in presetsInGame for later reuse.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildingSlotSpecificManager : MonoBehaviour
{
    public List<BuildingSlotSpecificPreset> presetsAvailable = new();
    public List<BuildingSlotSpecifcPresetSpawned> presetsInGame = new();
    public BuildingSlotSpecifcPresetSpawned currentPreset;

    [SerializeField]
    private Transform miiddleSectionParent;
    [SerializeField]
    private Transform cardSectionParent;
    [SerializeField]
    private Transform buttonSectionParent;

    public OnHoverTipWindow tipWindow;

    /// <summary>
    /// Returns the first non-null preset whose shouldShow accepts the construction, so list order
    /// decides between overlapping presets.
    /// </summary>
    private BuildingSlotSpecificPreset getPresetForRole(BaseConstruction constr)
    {
        for (int i = 0; i < presetsAvailable.Count; i++)
        {
            if (presetsAvailable[i] == null)
                continue;
            if (presetsAvailable[i].shouldShow(constr))
            {
                return presetsAvailable[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first preset that lists DEFAULT among its roles, or null.
    /// </summary>
    private BuildingSlotSpecificPreset getDefaultPreset()
    {
        for (int i = 0; i < presetsAvailable.Count; i++)
        {
            if (presetsAvailable[i] == null)
                continue;
            if (presetsAvailable[i].role.Contains(BaseConstruction.BuildingRole.DEFAULT))
            {
                return presetsAvailable[i];
            }
        }
        return null;
    }

    public void setPresetForConstr(BaseConstruction constr)
    {
        // A null construction still turns off the current preset, leaving nothing shown.
        if (currentPreset != null) 
            currentPreset.TurnOff();
        if (constr == null)
        {
            Debug.Log("Construction null");
            return;
        }

        for (int i = 0; i < presetsInGame.Count; i++)
        {
            presetsInGame[i].TurnOff();

            if (presetsInGame[i].preset.shouldShow(constr))
            {
                currentPreset = presetsInGame[i];
                presetsInGame[i].Modify(constr);
                presetsInGame[i].TurnOn();
                return;
            }

        }
        BuildingSlotSpecificPreset newPreset = getPresetForRole(constr);
        if (newPreset == null)
        {
            newPreset = getDefaultPreset();
        }

        createPresetWithData(constr, newPreset);
    }

    private void createPresetWithData(
        BaseConstruction constr,
        BuildingSlotSpecificPreset preset)
    {
        // The host object sits under the middle section at its origin with unit scale; every
        // instance shares the same three section parents.
        GameObject newInstance = new GameObject();
        var newPreset = newInstance.AddComponent<BuildingSlotSpecifcPresetSpawned>();
        newPreset.CenterSectionTransform = miiddleSectionParent;
        newPreset.SinnerCardSectionTransform = cardSectionParent;
        newPreset.ButtonSectionTransform = buttonSectionParent;
        newInstance.transform.SetParent(miiddleSectionParent);
        newInstance.transform.localPosition = Vector3.zero;
        newInstance.transform.localScale = Vector3.one;
        newPreset.preset = preset;
        newPreset.Create(constr);
        currentPreset = newPreset;

        newPreset.TurnOn();
        // The tip window is handed out after Create, once the elements exist.
        newPreset.setTipWindowForChildren(tipWindow);
        presetsInGame.Add(newPreset);
    }

    /// <summary>
    /// Expects a preset to have been shown already.
    /// </summary>
    internal void OnSecondPageActived()
    {
        currentPreset.OnSecondPageActived();
    }

    internal void OnSecondPageDeactivated()
    {
        currentPreset.OnSecondPageDeactivated();
    }
}
