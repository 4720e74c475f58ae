/*
 * Applies one character modifier to every character through the characters manager on entry, and
 * completes at once. The editor description names the modifier that will be added, or asks for one
 * when none is assigned.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "Action Add Characters Modifier", menuName = "Scenario/Action/Add Characters Modifier")]
public class ScenarioActionAddCharactersModifier : ScenarioAction
{
    public CharacterModifier _modifier;

    public override string GetElementDescription()
    {
        string description = string.Empty;
        if (_modifier != null)
        {
            description += string.Format("Will add " + _modifier.modifierName + " to all characters.");
        }
        else
        {
            description += string.Format("Plug in modifier to add to characters");
        }
        return description;
    }

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);
        GlobalDataContainer.It.charsMgr.addModifierToAll(_modifier);
    }

    public override bool IsCompleted()
    {
        return true;
    }
}
