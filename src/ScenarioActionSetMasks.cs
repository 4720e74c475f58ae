/*
 * On entry, passes one mask sprite to the characters manager's mask setter, then finishes at once.
 * The editor text names the sprite, or asks for one when none is assigned.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Action Set Masks", menuName = "Scenario/Action/Set Masks")]
public class ScenarioActionSetMasks : ScenarioAction
{
    public Sprite _maskToSet;

    public override string GetElementDescription()
    {
        if (!_maskToSet)
        {
            return string.Format("Please plug in a mask that you would like to set for sinners");
        }
        return string.Format("Will set " + _maskToSet.name + " mask on sinners");
    }
    public override bool IsCompleted()
    {
        return true;
    }

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);
        GlobalDataContainer.It.charsMgr.SetCharactersMasks(_maskToSet);
    }
}
