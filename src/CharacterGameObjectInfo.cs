/*
 * Feeds the selection UI from a Character on the same object. When the object is selected it fills
 * and shows the character info panel, and later refreshes that panel. It also answers selection
 * and state questions through the character's state controller.
 */
using System;
using UnityEngine;

public class CharacterGameObjectInfo : GameObjectInfo
{
    private Character character;

    private CharacterParameters paramsChar{
        get{return character.charParams; }
    }

    /// <summary>
    /// Caches the Character once at Awake; every override below reads this field.
    /// </summary>
    protected virtual void Awake()
    {
        character = GetComponent<Character>();
    }

    public override void setDataForInfoPanel(UnityEngine.Object p)
    {
        base.setDataForInfoPanel(p);
    }
    public override void setDataForSelectedInfoPanel(SelectedInfoPanelsController p)
    {
        base.setDataForSelectedInfoPanel(p);

        SelectedInfoPanel_Character sp = p.characterPanel;
        // Hides all other panels first, so only the character panel can be left visible.
        p.hideAll();
        sp.paramsChar = character.charParams;
        sp.character = character;
        if(character != null)
        {
            sp.sanityPanel.character = character;
        }

        // The panel is filled and shown only when parameters exist; otherwise it stays hidden
        // after hideAll.
        if(sp.paramsChar != null)
        {
            sp.setCharData();
            sp.showPanel(false);
        }
    }
    public override void udpateSelectedInfoPanel(SelectedInfoPanelsController p)
    {
        base.udpateSelectedInfoPanel(p);

        SelectedInfoPanel_Character sp = p.characterPanel;

        if (sp.paramsChar != null)
        {
            sp.setCharData();
        }
    }

    public override StateController getStateController()
    {
        return character.stateController;
    }
    public override Character getCharacter()
    {
        return character;
    }
    public override bool canWalkOnAction()
    {
        return true;
    }
    public override bool isObjectSelectable() { return character.stateController.canBeSelected(); }
}
