/*
 * On entry, asks the characters manager to remove one configured modifier from every character,
 * then reports completion straight away. The editor description names that modifier, or asks for
 * one when the field is empty.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Action Remove Characters Modifier", menuName = "Scenario/Action/Remove Characters Modifier")]
public class ScenarioActionRemoveCharacterModifier : ScenarioAction
{
    public CharacterModifier _modifier;

    public override string GetElementDescription()
    {
        string retValue = string.Empty;
        if(_modifier != null)
        {
            retValue += string.Format("Will remove " + _modifier.modifierName + " from all characters.");
        }
        else
        {
            retValue += string.Format("Plug in modifier to remove from characters");
        }
        return retValue;
    }

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);
        GlobalDataContainer.It.charsMgr.RemoveModifierFromAll(_modifier);
    }

    public override bool IsCompleted()
    {
        // Removal happens entirely in OnEnter, so there is nothing left to wait for.
        return true;
    }
}
