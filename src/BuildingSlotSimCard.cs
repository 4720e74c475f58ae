/*
 * Shows how many characters can use a building by appending that number to a localized text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BuildingSlotSimCard : BuildingSlotSwappableElement
{
    BaseConstruction constr;
    [SerializeField]
    ObjectLocalizedText text;

    private void Awake()
    {
    }

    /// <summary>
    /// Without an argument it judges the construction from the last setData. It is hidden when none
    /// is known, for LESS_EXPENSIVE buildings, and when at most one character can use the building.
    /// </summary>
    public override bool CanBeShowed(BaseConstruction construction = null)
    {
        if (construction == null)
            construction = constr;
        if (construction == null)
            return false;
        if (construction.role == BaseConstruction.BuildingRole.LESS_EXPENSIVE) { return false; }
        return construction.maxCharsUsingObject > 1;
    }
    public override void setData(BaseConstruction construction) {

        constr = construction; 
        text.appendAfterText = " " + construction?.maxCharsUsingObject;
        text.updateText();
        text.optionalTextContainer.text = text.getText() + text.appendAfterText;  
   
    }
}
