/*
 * Routes building-role requests to construction panels. findPanel scans _PanelTypes in order for
 * the first panel whose _Type equals the role. Show toggles that panel, hide switches it off, and
 * the data and character calls forward to the panel found.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConstructionPanelUIControler : MonoBehaviour
{
    public List<GameObject> _PanelTypes = new List<GameObject>();
  
    [Header("DEBUG")]
    public CharacterParameters _CharParam; //DEBUG
    
    public ResourcesData resources;

    public void ShowConstructionPanel(BaseConstruction.BuildingRole type)
    {
        var panel = findPanel(type);
        // Like setPanelStatus, returns quietly when no panel matches.
        if (!panel) return;
        // Toggles: an active panel is hidden and an inactive one is shown.
        bool isActive = panel.IsActiveInHierarchy();
        setPanelStatus(type, !isActive);
    }

    public void HideConstructionPanel(BaseConstruction.BuildingRole type)
    {
        setPanelStatus(type, false);
    }
    private void setPanelStatus(BaseConstruction.BuildingRole type, bool status)
    {
        var panel = findPanel(type);
        if (!panel) return;
        panel.SetActive(status);
    }

   

    private BaseConstructionPanel findPanel( BaseConstruction.BuildingRole type)
    {
        for (int i = 0; i < _PanelTypes.Count; i++)
        {
            var currPanel = _PanelTypes[i].GetComponentCached<BaseConstructionPanel>();
            // The first match in list order wins, so a duplicate role later in the list is never
            // reached.
            if (type == currPanel._Type)
            {
                return currPanel;
            }
        }
        
        // Null when no panel has the role; setPanelStatus and ShowConstructionPanel return quietly
        // in that case.
        return null;
    }

    public void ShowConstructionInput(int i)
    {
        // Lets an event with an int argument pick the role by its numeric enum value.
        ShowConstructionPanel((BaseConstruction.BuildingRole)i);
    }

    public void setDataForBuilding(SpriteConstruction buildingData)
    {
        var type = buildingData.role;
        var panel = findPanel(type);
        ((BaseCardPanel)panel).SetParams(buildingData, resources);
        panel.SetParams(buildingData, resources);
    }

    public void setDataForBuilding(SpriteConstruction buildingData,  CharacterParameters[] charParams)
    {
        var type = buildingData.role;
        var panel = findPanel(type);
        // Passes the character array on to the panel along with the building data and resources.
        panel.SetParams(buildingData, resources, charParams);
    }


    public void SetCharForBuilding(SpriteConstruction buildingData, int slotIndex, Sprite charSprite, string charName)
    {

        var type = buildingData.role;
        var panel = findPanel(type);
        panel.setChar(slotIndex, charSprite, charName);
    }

    public void RemoveCharInBuilding(SpriteConstruction buildingData, int slotIndex)
    {
        var type = buildingData.role;
        var panel = findPanel(type);
        panel.removeCharVisual(slotIndex);
    }
    
    
            //DEBUG
    public void debug_SetWarningText(SpriteConstruction buildingData)
    {
        var type = buildingData.role;
        var panel = findPanel(type);
        panel.showWarningPanel(true);
    }
    
}
