/*
 * Notifier for testing, set up in the inspector. It pairs a notification type with a giver that
 * returns its own transform to follow, plus a name and position set in the inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class TestNotification
{
    public NotificationType Type;
    public TestNotificationGiver NotGiver;
}

public class TestNotificationGiver : MonoBehaviour, INotifier
{
    [SerializeField]
    private string _name;

    [SerializeField]
    private Vector2 _position;

    public Transform GetFollowTransform() { return transform; }
    public string GetNotificationDisplayName() { return _name; }

    public Vector2 GetNotificationPosition() { return _position; }
}
