/// <summary>
/// Serializable localized text for one notification type, flagged when it names two resources.
/// </summary>
[System.Serializable]
public struct NotificationLocalizedText
{
    public NotificationType Type;
    public bool IsTwoResourcesNotifications;
    public ObjectLocalizedText NotificationText;
}
