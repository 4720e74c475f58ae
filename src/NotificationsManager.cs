/*
 * Stores notifications and decides when they become visible. AddNotification files a new
 * notification under the full and pending lists. Each frame, Update moves pending notifications
 * whose type delay has passed into the showable lists and raises OnNotificationAdded.
 * TryRemoveNotification takes a notifier's notification of a type out of every list, raising
 * OnNotificationRemoved only if it was showable. A per-notifier list of types keeps at most one
 * notification per notifier and type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class NotificationsManager : MonoBehaviour
{

    [SerializeField]
    private NotificationsFilters _filters;

    /// <summary>
    /// Exposed only through GetNeedsNotificationThreshold.
    /// </summary>
    [SerializeField]
    private float _needsNotificationThreshold = 999.9f;
    private Dictionary<NotificationType, List<Notification>> _showableNotifications = new Dictionary<NotificationType, List<Notification>>();
    private Dictionary<NotificationType, List<Notification>> _allNotifications = new Dictionary<NotificationType, List<Notification>>();
    private List<Notification> _newNotifications = new List<Notification>();

    /// <summary>
    /// Types each notifier currently has; checked before every add and remove.
    /// </summary>
    private Dictionary<INotifier, List<NotificationType>> _addedNotifications = new Dictionary<INotifier, List<NotificationType>>();

    public static event Action<Notification> OnNotificationAdded = delegate { };
    public static event Action OnNotificationRemoved = delegate { };

    public float GetNeedsNotificationThreshold()
    {
        return _needsNotificationThreshold;
    }

    /// <summary>
    /// Registers itself globally, then gives both dictionaries an empty list for every enum value,
    /// which other code indexes without checking.
    /// </summary>
    private void Awake()
    {
        GlobalDataContainer.It.NotificationsManager = this;
        InitNotificationsDictionary();
    }

    private void InitNotificationsDictionary() 
    {
        foreach (NotificationType type in Enum.GetValues(typeof(NotificationType)))
        {
            _showableNotifications.Add(type, new List<Notification>());
            _allNotifications.Add(type, new List<Notification>());
        }
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < _newNotifications.Count; i++)
        {
            float targetTime = _newNotifications[i].TimeOfAdding + _filters.GetNotificationDelay(_newNotifications[i].Type);
            Notification not = _newNotifications[i];
            // While paused, each frame's time is added to the notification's start, so paused time
            // does not count toward the delay. Example: a notification added at 10 seconds with a
            // 2-second delay, paused for 3 seconds, becomes showable at about 15 seconds.
            if (GlobalDataContainer.It.timeController.isPaused)
            {
                not.TimeOfAdding += Time.deltaTime;
            }
            if (Time.time > targetTime)
            {
                _newNotifications.RemoveAt(i);
                _showableNotifications[not.Type].Add(not);
                OnNotificationAdded?.Invoke(not);
            }
        }
    }

    public Dictionary<NotificationType, List<Notification>> GetNotifications() 
    {
        return _showableNotifications;
    }

    /// <summary>
    /// Ignores null notifiers, duplicates for the same notifier and type, and artifact
    /// notifications while artifacts are locked.
    /// </summary>
    public void AddNotification(NotificationType type, INotifier notifier, NotificationParams notParams = null) 
    {
        if (notifier == null)
            return;
        if(!_addedNotifications.ContainsKey(notifier))
            _addedNotifications.Add(notifier, new List<NotificationType>());
        if (_addedNotifications[notifier].Contains(type))
            return;

        if (type == NotificationType.ARTIFACT_ADDED && !GlobalDataContainer.It.ArtifactsController.Unlocked)
            return;

        Notification notification = new Notification(type, notifier, notParams);

        _allNotifications[notification.Type].Add(notification);
        _addedNotifications[notifier].Add(type);
        _newNotifications.Add(notification);
    }

    /// <summary>
    /// Returns false for a null notifier or when the notifier has no notification of this type.
    /// </summary>
    public bool TryRemoveNotification(NotificationType type, INotifier notifier) 
    {
        if (notifier == null)
            return false;
        if (!_addedNotifications.ContainsKey(notifier))
            _addedNotifications.Add(notifier, new List<NotificationType>());
        if (!_addedNotifications[notifier].Contains(type))
            return false;
        _addedNotifications[notifier].Remove(type);
        Notification notificationToRemove = null;
        for (int i = 0; i < _allNotifications[type].Count; i++)
        {
            if (_allNotifications[type][i].Notifier == notifier)
            {
                notificationToRemove = _allNotifications[type][i];
                _allNotifications[type].RemoveAt(i);
            }
        }
        if (notificationToRemove == null)
            return false;
        // A still-pending notification is dropped without an event; only removing a showable one
        // raises OnNotificationRemoved.
        if (_newNotifications.Contains(notificationToRemove))
        {
            _newNotifications.Remove(notificationToRemove);
        }
        if (_showableNotifications[notificationToRemove.Type].Contains(notificationToRemove))
        {
            _showableNotifications[notificationToRemove.Type].Remove(notificationToRemove);
            OnNotificationRemoved?.Invoke();
        }
        return true;
    }

    /// <summary>
    /// The loop ends once TryRemoveNotification has taken every entry out of the type's list.
    /// </summary>
    public void RemoveAllNotificationsOfType(NotificationType typeToRemove) 
    {
        while (_allNotifications[typeToRemove].Count > 0)
        {
            Notification notification = _allNotifications[typeToRemove][0];
            TryRemoveNotification(notification.Type, notification.Notifier);
        }
    }

    /// <summary>
    /// Flags every showable notification as displayed, then removes all research-done and
    /// artifact-added notifications, so these two types disappear once they have been seen.
    /// </summary>
    public void MarkAllNotificationsAsSeen() 
    {
        foreach (NotificationType type in Enum.GetValues(typeof(NotificationType)))
        {
            List<Notification> notList = _showableNotifications[type];
            for (int i = 0; i < notList.Count; i++)
            {
                notList[i].IsAlreadyDisplayed = true;
            }
        }
        RemoveAllNotificationsOfType(NotificationType.RESEARCH_DONE);
        RemoveAllNotificationsOfType(NotificationType.ARTIFACT_ADDED);
    }
}
