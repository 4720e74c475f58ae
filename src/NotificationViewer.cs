/*
 * Shows the notifications panel. It listens to the manager's static add and remove events, and
 * while the panel is open it returns every displayed item to the pool and rebuilds the list from
 * the manager's showable notifications. Which types appear depends on the filter asset. Types
 * marked as scaling by name merge notifications that share a notifier display name into one item.
 * After each rebuild it refreshes the empty-state panel, per-type counts, background sets and
 * filtering buttons, then raises OnNotificationsUpdate. Closing the panel marks all notifications
 * as seen.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class NotificationViewer : MonoBehaviour
{

    /// <summary>
    /// Raised at the end of each rebuild in UpdateNotificationsDisplay, but not when the rebuild
    /// exits early because the panel is hidden.
    /// </summary>
    public static event Action OnNotificationsUpdate = delegate { };

    
    /// <summary>
    /// Items currently taken from the pool, in creation order; ClearView hands each one back and
    /// empties the list, and AssignOrderedBackgroundImages walks it in order.
    /// </summary>
    private List<ScaledNotificationItem> _items = new List<ScaledNotificationItem>();
    /// <summary>
    /// Scratch lists reused by the name-grouping step of UpdateNotificationsDisplay; both are
    /// cleared before use.
    /// </summary>
    private List<Notification> _tempList = new List<Notification>();
    private List<Notification> _notsToAdd = new List<Notification>();

    [SerializeField]
    private GameObject _notificationsPanel;

    [SerializeField]
    private NotificationsManager _manager;

    [SerializeField]
    private ScaledNotificationItem _scaledNotificationPrefab;

    [SerializeField]
    private NotificationsBackgroundsSO _sets;

    [Header("Button Toggle")]
    [SerializeField]
    private Toggle _buttonToggle;

    [Header("Notifications parents")]
    [SerializeField]
    private Transform _activeParent;
    [SerializeField]
    private Transform _inactiveParent;

    [SerializeField]
    private SelectedInfoPanelsController selectedInfoPanelsController;

    [SerializeField]
    private NotificationsFilters _filter;

    [Header("Nothing to show panel")]
    [SerializeField]
    private GameObject _nothingToShowPanel;
    [SerializeField]
    private TextMeshProUGUI _nothingToShowText;

    [Header("Filters label")]
    [SerializeField]
    private TextMeshProUGUI _filtersLabel;

    /// <summary>
    /// OnNotificationAdded is raised only for added notifications whose type passes the current
    /// filter.
    /// </summary>
    [Header("Events")]
    [SerializeField]
    private UnityEvent OnNotificationAdded = new UnityEvent();
    [SerializeField]
    private UnityEvent OnPanelDisabled = new UnityEvent();

    [SerializeField]
    private FilteringButtonConfigurator[] _filteringButtons;


    void Start()
    {
        // Filters are initialized first because the display and count code reads their
        // dictionaries.
        _filter.Init();
        // Falls back to a manager on the same GameObject when none is assigned.
        if (!_manager)
            _manager = GetComponent<NotificationsManager>();

        // Renders once if the panel starts active, then hides it so the panel starts closed.
        UpdateNotificationsDisplay();
        _notificationsPanel.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // The right mouse button or Escape closes an open panel and unchecks the toggle, so the
        // button matches the panel state.
        if (Input.GetMouseButtonDown(1) ||  Input.GetKeyDown(KeyCode.Escape))
        {
            if (_notificationsPanel.activeInHierarchy)
            {
                _buttonToggle.isOn = false;
                DisablePanel();
            }
        }
    }

    /// <summary>
    /// True when a filter info for this type has IsScalingByName set; false if no info exists for
    /// the type.
    /// </summary>
    private bool TypeIsScalingByName(NotificationType type)
    {
        foreach (NotificationTypeInfoSO notInfo in _filter.GetInfos()) {
            if(notInfo.GetNotificationType() == type) {
                if (notInfo.IsScalingByName)
                    return true;
            }
        }
        return false;
    }

    private void OnEnable()
    {
        NotificationsManager.OnNotificationAdded += HandleNotificationAdded;
        NotificationsManager.OnNotificationRemoved += HandleNotificationRemoved;
    }

    private void OnDisable()
    {
        NotificationsManager.OnNotificationAdded -= HandleNotificationAdded;
        NotificationsManager.OnNotificationRemoved -= HandleNotificationRemoved;
    }

    /// <summary>
    /// Rebuilds the view for every added notification, but raises OnNotificationAdded only if the
    /// notification's type would be visible.
    /// </summary>
    private void HandleNotificationAdded(Notification notification)
    {
        UpdateNotificationsDisplay();
        if (ShouldNotDisplay(notification))
        {
            return;
        }
        
        OnNotificationAdded?.Invoke();
    }

    /// <summary>
    /// This is the inverse of the visibility test in UpdateNotificationsDisplay: a type is hidden
    /// only when its own filter is off while some, but not all, filters are on. Example: with only
    /// one of three types switched on, notifications of the other two are hidden; with none or all
    /// switched on, every type shows.
    /// </summary>
    private bool ShouldNotDisplay(Notification notification)
    {
        NotificationType type = notification.Type;
        if (!_filter.GetIsNotificationFilteredON(type) && _filter.IsAnyFilteredON() && !_filter.IsAllFiltered())
        {
            return true;
        }
        return false;
    }

    private void HandleNotificationRemoved()
    {
        UpdateNotificationsDisplay();
    }

    /// <summary>
    /// Rebuilds from scratch: all current items go back to the pool, then items are created per
    /// type in enum order. The manager's dictionary holds a list for every enum value, which the
    /// indexing below relies on.
    /// </summary>
    public void UpdateNotificationsDisplay()
    {
        //do not render notifications if panel is not active in hierarchy

        if (!(_notificationsPanel.activeInHierarchy))
        {
            return;
        }  

        Dictionary<NotificationType, List<Notification>> registries = _manager.GetNotifications();


        ClearView();
        foreach (NotificationType type in Enum.GetValues(typeof(NotificationType)))
        {
            //If there is no notifications in type we dont want to create anything for it
            if (registries[type].Count == 0)
                continue;

            //display the type if it is filtered on or no filtering applies
            if (_filter.GetIsNotificationFilteredON(type) || !_filter.IsAnyFilteredON() || _filter.IsAllFiltered())
            {
                // Groups by notifier display name: the first remaining notification seeds a group
                // and every later one with the same name joins it. Example: names A, B, A give one
                // item holding both A notifications and one item holding B.
                if (TypeIsScalingByName(type))
                {
                    _tempList.Clear();
                    foreach (Notification notification in registries[type])
                    {
                        _tempList.Add(notification);
                    }

                    _notsToAdd.Clear();
                    while (_tempList.Count > 0)
                    {
                        if (_notsToAdd.Count == 0)
                        {
                            Notification not = _tempList[0];
                            _notsToAdd.Add(not);
                            _tempList.Remove(not);
                        }
                        for (int i = 0; i < _tempList.Count; i++)
                        {
                            if (_tempList[i].Notifier.GetNotificationDisplayName() == _notsToAdd[0].Notifier.GetNotificationDisplayName())
                            {
                                Notification not = _tempList[i];
                                _notsToAdd.Add(not);
                                _tempList.Remove(not);
                                // Steps back because Remove shifted the next element into index i.
                                i--;
                            }
                        }

                        //create object
                        ScaledNotificationItem item =CreateNotification(_notsToAdd[0]);
                        item.SetNotifications(_notsToAdd);
                        ActivateItem(item);
                        _notsToAdd.Clear();

                    }

                }
                else
                {

                    // Non-scaling types get one item per notification.
                    foreach (Notification notification in registries[type])
                    {
                        ScaledNotificationItem item = CreateNotification(notification);
                        item.AddSingleNotification(notification);
                        ActivateItem(item);
                    }
                }

            }
        }
        // These run after the items are created, because the empty-state check reads the active
        // parent's children and the background pass walks _items.
        HandleNothingToShowPanel();
        UpdateNotificationsCount();
        AssignOrderedBackgroundImages();
        UpdateFilteringButtons();
        OnNotificationsUpdate?.Invoke();
    }

    private void UpdateFilteringButtons()
    {
        foreach (var button in _filteringButtons)
        {
            button.UpdateDisplay();
        }
    }

    /// <summary>
    /// Returns every tracked item to the pool, then forgets them.
    /// </summary>
    private void ClearView()
    {
        foreach (ScaledNotificationItem item in _items)
        {
            DisableItem(item);
        }

        _items.Clear();
    }

    /// <summary>
    /// Takes an item from the pool under the active parent and sets its type, icon and notifier
    /// name. The item is added to _items so the next ClearView releases it. If several infos match
    /// the type, the last match's icon is the one kept.
    /// </summary>
    private ScaledNotificationItem CreateNotification(Notification notification)
    {

        ScaledNotificationItem item =ObjectsPoolManager.CreatePooled(_scaledNotificationPrefab.gameObject, _activeParent).GetComponentCached<ScaledNotificationItem>(false);
        item.SelectedInfoPanelsController = selectedInfoPanelsController;
        item.SetViewer(this);
        item.SetType(notification.Type);
        foreach (NotificationTypeInfoSO typeInfo in _filter.GetInfos())
        {
            if (typeInfo.GetNotificationType() == notification.Type)
            {
                item.SetIcon(typeInfo.MainIcon);
            }
        }

        item._Name = notification.Notifier.GetNotificationDisplayName();
        _items.Add(item);
        return item;
    }

    /// <summary>
    /// Entry point for the toggle button: opens a closed panel and closes an open one.
    /// </summary>
    public void ToggleNotificationsPanel()
    {
        if (!_notificationsPanel.activeInHierarchy)
        {
            ActivatePanel();
        }
        else
        {
            DisablePanel();
        }
    }

    public void ActivatePanel() 
    {
        _filtersLabel.text = GlobalDataContainer.It.localizationHandler.NotificationFilters.getText();
        // The panel must be active before the rebuild, since UpdateNotificationsDisplay returns
        // early while the panel is hidden.
        _notificationsPanel.SetActive(true);
        UpdateNotificationsDisplay();
    }

    public void DisablePanel()
    {
        OnPanelDisabled?.Invoke();
        // Marking as seen also removes research and artifact notifications. The panel is still
        // active at this point, so the resulting removal events rebuild the view before it is
        // hidden.
        GlobalDataContainer.It.NotificationsManager.MarkAllNotificationsAsSeen();

        _notificationsPanel.SetActive(false);
    }

    /// <summary>
    /// Restarts the set sequence and gives one set to each active item in list order. Example: with
    /// four sets and five items, they get sets 1, 2, 3, 4, 1.
    /// </summary>
    private void AssignOrderedBackgroundImages()
    {
        _sets.ResetIndex();
        foreach (var item in _items)
        {
            if (item.gameObject.activeInHierarchy)
            {
                item.SetGraphicSet(_sets.GetNextGraphicSet());
            }
        }
    }

    /// <summary>
    /// Reparents the item to the active parent, shows it, fills its text and adds whichever build
    /// and show buttons the type's info asks for.
    /// </summary>
    private void ActivateItem(ScaledNotificationItem item)
    {

        item.transform.SetParent(_activeParent);
        item.gameObject.SetActive(true);
        item.DisplayNotificationsText();
        HandleItemButtons(item);
    }

    private void HandleItemButtons(ScaledNotificationItem item)
    {
        if (_filter.ShouldDisplayBuildButton(item.GetNotificationType()))
        {
            item.DisplayBuildButton();
        }
        if (_filter.ShouldDisplayShowButton(item.GetNotificationType()))
        {
            item.DisplayShowButton();
        }
    }
    
    /// <summary>
    /// Counts children of the active parent, so the empty panel shows only when no item sits there.
    /// </summary>
    private void HandleNothingToShowPanel()
    {

        if (_activeParent.childCount == 0)
        {
            _nothingToShowText.text = GlobalDataContainer.It.localizationHandler.NothingToShow.getText();
            _nothingToShowPanel.SetActive(true);
        }
        else
        {
            _nothingToShowPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Rebuilds the filter's per-type counts from the manager's showable notifications. Scaling
    /// types count distinct notifier display names, matching one item per name; other types count
    /// every notification. The list of counted names is shared across all scaling types, so a name
    /// counted under one type is not counted again under another.
    /// </summary>
    private void UpdateNotificationsCount() 
    {
        _filter.ResetCounts();
        Dictionary<NotificationType, List<Notification>> registries = _manager.GetNotifications();
        Array values = Enum.GetValues(typeof(NotificationType));
        List<string> countedNotifiers = new List<string>();
        foreach (NotificationType type in values)
        {
            if (TypeIsScalingByName(type))
            {
                foreach (var notification in registries[type])
                {
                    if (!countedNotifiers.Contains(notification.Notifier.GetNotificationDisplayName()))
                    {
                        countedNotifiers.Add(notification.Notifier.GetNotificationDisplayName());
                        _filter.AddNotificationCount(type);
                    }
                }
                continue;
            }


            _filter.SetNotificationCount(type, registries[type].Count);
        }
    }

    /// <summary>
    /// Resets the item before it goes back to the pool.
    /// </summary>
    private void DisableItem(ScaledNotificationItem item)
    {
        item.Reset();
        ObjectsPoolManager.DestroyPooled(item.gameObject, true);
    }

}
