/*
 * Keeps a count of unread notifications from NotificationsManager events and shows it as a badge.
 * Additions are counted unless the filters hide the type, while removals decrement without that
 * check, clamped at 0. The badge shows the number up to 99 and "99+" above that. It is visible
 * only when the count is positive and the notifications panel is inactive.
 */
using UnityEngine;
using TMPro;

public class NewNotificationDisplayer : MonoBehaviour
{
    [SerializeField]
    private NotificationsFilters _filters;

    [Header("New Notifications display!")]
    [SerializeField]
    private GameObject _newNotificationsCountGO;
    [SerializeField]
    private TextMeshProUGUI _newNotificationsCountText;
    [SerializeField]
    private GameObject _notificationsPanel;

    private int _unreadNotifications;

    void Start()
    {
        UpdateNotificationsDisplay();
    }

    /// <summary>
    /// Events are heard only while enabled, so notifications added while disabled are not counted.
    /// </summary>
    void OnEnable()
    {
        NotificationsManager.OnNotificationAdded += HandleNotificationAdded;
        NotificationsManager.OnNotificationRemoved += HandleNotificationRemoved;
    }

    void OnDisable()
    {
        NotificationsManager.OnNotificationAdded -= HandleNotificationAdded;
        NotificationsManager.OnNotificationRemoved -= HandleNotificationRemoved;
    }

    private void HandleNotificationAdded(Notification notification)
    {
        if (ShouldNotDisplay(notification))
        {
            return;
        }

        _unreadNotifications++;
        UpdateNotificationsDisplay();
    }

    /// <summary>
    /// A notification is skipped when some filter is ON, not all types are filtered, and its own
    /// type is not filtered ON.
    /// </summary>
    private bool ShouldNotDisplay(Notification notification)
    {
        NotificationType type = notification.Type;

        if (!_filters.GetIsNotificationFilteredON(type) && _filters.IsAnyFilteredON() && !_filters.IsAllFiltered())
        {
            return true;
        }

        return false;
    }

    private void HandleNotificationRemoved()
    {
        _unreadNotifications--;

        if (_unreadNotifications < 0)
        {
            _unreadNotifications = 0;
        }

        UpdateNotificationsDisplay();
    }

    public void UpdateNotificationsDisplay()
    {
        if (_unreadNotifications < 100)
        {
            _newNotificationsCountText.text = _unreadNotifications.ToString();
        }

        else
        {
            _newNotificationsCountText.text = "99+";
        }

        if (_unreadNotifications > 0 && !_notificationsPanel.activeInHierarchy)
        {
            _newNotificationsCountGO.SetActive(true);
        }
        else
        {
            _newNotificationsCountGO.SetActive(false);
        }
    }

    /// <summary>
    /// Clears the count, which also hides the badge.
    /// </summary>
    public void ResetUnreadNotificationsAmount()
    {
        _unreadNotifications = 0;
        UpdateNotificationsDisplay();
    }
}
