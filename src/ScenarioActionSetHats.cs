/*
 * On entry, passes one hat sprite to the characters manager's special-hat setter, then completes
 * at once. The description names the sprite or prompts for one.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Action Set Hats", menuName = "Scenario/Action/Set Hats")]
public class ScenarioActionSetHats : ScenarioAction
{
    public Sprite _hatToSet;

    public override string GetElementDescription()
    {
        // Unity's object bool test counts both an unassigned and a destroyed sprite as missing.
        if (!_hatToSet)
        {
            return string.Format("Please plug in a hat that you would like to set for sinners");
        }
        return string.Format("Will set " + _hatToSet.name + " hat on sinners");
    }

    public override bool IsCompleted()
    {
        return true;
    }

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);
        GlobalDataContainer.It.charsMgr.SetCharacterSpecialHats(_hatToSet);
    }
}
