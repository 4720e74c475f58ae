/// <summary>
/// Kinds of notification, from missing resources to finished research or added artifacts.
/// </summary>
public enum NotificationType
{
    NO_RESOURCES, IN_CRITICAL_STATE, NO_PATH, NO_BUILDING, RESEARCH_DONE, ARTIFACT_ADDED
}
