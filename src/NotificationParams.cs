/// <summary>
/// Empty base type that Notification stores and parameter classes derive from.
/// </summary>
public class NotificationParams
{
}
