/*
 * Locks a set of constructions so the player cannot build them, and hands the locked buildings
 * manager a reason to show in the UI.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "Action Lock Buildings", menuName = "Scenario/Action/Lock Buildings")]
public class ScenarioActionLockBuildings : ScenarioAction
{
    [Tooltip("Those constructions will be labeled as 'LOCKED' in UI, and player won't be able to build them.")]
    public SpriteConstruction[] _constructionsToLock;

    [Tooltip("Reason to display for the player, WHY those constructions are locked.")]
    [SerializeField]
    private string _reason = string.Empty;

    public override string GetElementDescription()
    {
        string description = string.Format("Will lock construcion, unabling player to build them, until unlocked by other event.");

        // An empty reason adds no line; the field must not be null, because Length is read
        // directly.
        if (_reason.Length > 0)
        {
            description += string.Format("\n " + _reason + " will be displayed for the player in the UI.");
        }

        if (_constructionsToLock != null && _constructionsToLock.Length > 0)
        {
            foreach (SpriteConstruction sp in _constructionsToLock)
            {
                // Unity's object truth test skips empty or destroyed slots, so only assigned
                // constructions are listed, by asset name.
                if (sp)
                {
                    description += string.Format("\n" + sp.name);
                }
            }
        }

        return description;
    }

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);

        Debug.Log("Locking buildings");

        // Buildings are locked first and the reason is set after; both calls go through the same
        // manager.
        GlobalDataContainer.It.LockedBuildingsManager.LockBuildings(_constructionsToLock);

        GlobalDataContainer.It.LockedBuildingsManager.SetLockReason(_reason);
    }

    public override bool IsCompleted()
    {
        return true;
    }
}
