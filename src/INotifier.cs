/*
 * Contract for notification sources: a display name, a screen position and a transform to follow.
 */
using UnityEngine;

public interface INotifier
{
    public string GetNotificationDisplayName();
    public Vector2 GetNotificationPosition();
    public Transform GetFollowTransform();
}
