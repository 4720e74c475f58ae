using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Notifications/NotificationsParams")]
public class NotificationParamsSO : ScriptableObject
{
    // Notifcations icons and informations for display
    public NotificationType Type;
    public Sprite MainIcon;
    public bool IsScalingByName;

    // Buttons filter sprites
    [Header("Filtering Icons")]
    public Sprite EnabledIcon;
    public Sprite DisabledIcon;

}
