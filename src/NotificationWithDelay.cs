/// <summary>
/// Serializable pairing of a notification type with a float delay.
/// </summary>
[System.Serializable]
public struct NotificationWithDelay
{
    public NotificationType Type;
    public float Delay;
}
