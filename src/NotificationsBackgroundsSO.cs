/*
 * Hands out graphic sets round-robin from a serialized array: each call returns the set at the
 * index modulo the array length and then advances; ResetIndex restarts at the first set.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Notifications/Notification Sets SO")]
public class NotificationsBackgroundsSO : ScriptableObject
{

    [SerializeField]
    private NotificationGraphicSet[] _sets = new NotificationGraphicSet[4];


    private uint idx = 0;


    public void ResetIndex() 
    {
        idx = 0;
    }

    public NotificationGraphicSet GetNextGraphicSet() 
    {
        NotificationGraphicSet set = _sets[idx % _sets.Length];
        idx++;
        return set;
    }


    
}
