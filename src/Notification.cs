/*
 * Holds one notification's type, notifier, optional params and displayed flag, plus the Time.time
 * in seconds at which it was constructed.
 */
using System;
using UnityEngine;


[Serializable]
public class Notification
{
    // Properties
    public NotificationType Type;
    public INotifier Notifier;
    public bool IsAlreadyDisplayed;
    public float TimeOfAdding;
    public NotificationParams Params;

    public Notification(NotificationType type, INotifier notifier, NotificationParams notificationParams)
    {
        Type = type;
        Notifier = notifier;
        IsAlreadyDisplayed = false;
        TimeOfAdding = Time.time;
        Params = notificationParams;
    }
}
