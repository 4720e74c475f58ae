/*
 * On entry, passes its array of constructions to the locked-buildings manager for unlocking, then
 * completes at once. The editor text lists each assigned construction by name.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Action Unlock Buildings", menuName = "Scenario/Action/ Unlock Buildings")]
public class ScenarioActionUnlockBuildings : ScenarioAction
{
    public SpriteConstruction[] _constructionsToUnlock;

    public override string GetElementDescription()
    {
        string tempString = string.Format("Will unlock construcions, enabling player to build them, if they were locked.\n Constructions will remain unlocked until locking event.");
        // A null or empty array leaves only the header text. Null entries are skipped, so an array
        // of [A, null] adds one line.
        if (_constructionsToUnlock!=null && _constructionsToUnlock.Length > 0)
        {
            foreach(SpriteConstruction construction in _constructionsToUnlock)
            {
                if(construction)
                {
                    tempString += string.Format("\n" + construction.name);
                }
            }
        }
        return tempString;
    }

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);
        GlobalDataContainer.It.LockedBuildingsManager.UnlockBuildings(_constructionsToUnlock);
    }

    public override bool IsCompleted()
    {
        return true;
    }
}
