/*
 * Holds per-type notification settings and runtime state used by the viewer and the manager. The
 * serialized lists give each type its info asset, an optional display delay and resource snippets.
 * Init turns them into dictionaries of filter flags (all off), counts (zero) and delays. Lookups
 * over the lists return the first matching entry, or an empty or null value when nothing matches.
 * The viewer shows every type when no filter or every filter is on.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Notifications/NotificationsFilter")]
public class NotificationsFilters : ScriptableObject
{


    [SerializeField]
    private List<NotificationTypeInfoSO> _infos = new List<NotificationTypeInfoSO>();

    [SerializeField]
    private List<NotificationWithDelay> _delaysList = new List<NotificationWithDelay>();  
    
    
    [SerializeField]
    private List<ResourceSnippets> _snippets = new List<ResourceSnippets>();

    /// <summary>
    /// Filter flags keyed by type; after Init only types from _infos have entries.
    /// </summary>
    private Dictionary<NotificationType, bool> _notificationFilters = new Dictionary<NotificationType, bool>();
    private Dictionary<NotificationType, int> _notificationsCount = new Dictionary<NotificationType, int>();

    /// <summary>
    /// Delay read by the manager before a notification becomes showable; types without an entry get
    /// zero.
    /// </summary>
    private Dictionary<NotificationType, float> _notificationDelays = new Dictionary<NotificationType, float>();


    public event System.Action OnFilteringChanged;

    public List<NotificationTypeInfoSO> GetInfos()
    {
        return _infos;
    }

    /// <summary>
    /// Must run before any method that indexes _notificationFilters directly. Each type may appear
    /// only once in _infos, since Add throws on a duplicate key. If several delay entries share a
    /// type, the last one wins.
    /// </summary>
    public void Init() 
    {
        _notificationFilters.Clear();
        _notificationsCount.Clear();
        _notificationDelays.Clear();

        foreach (NotificationTypeInfoSO info in _infos)
        {
            _notificationFilters.Add(info.GetNotificationType(), false);
            _notificationsCount.Add(info.GetNotificationType(), 0);
            
            foreach (NotificationWithDelay delayNot in _delaysList)
            {
                if(delayNot.Type == info.GetNotificationType())
                {
                    _notificationDelays[info.GetNotificationType()] = delayNot.Delay;
                }
            }
        }
    }

    /// <summary>
    /// Returns the first snippet for the resource type, or an empty string if none exists.
    /// </summary>
    public string GetResourceSnipper(ResourceType type)
    {
        foreach (ResourceSnippets snippet in _snippets)
        {
            if (snippet.Type == type)
            {
                return snippet.Snippet;
            }
        }
        return string.Empty;
    }

    public NotificationTypeInfoSO GetInfoOfType(NotificationType type) 
    {
        foreach (NotificationTypeInfoSO typeInfo in _infos)
        {
            if (typeInfo.GetNotificationType() == type)
            {
                return typeInfo;
            }
        }
        return null;
    }

    /// <summary>
    /// Types never initialized count as off.
    /// </summary>
    public bool GetIsNotificationFilteredON(NotificationType type) 
    {
        if (!_notificationFilters.ContainsKey(type))
        {
            return false;
        }
        return _notificationFilters[type];
    }

    public float GetNotificationDelay(NotificationType type)
    {
        if (!_notificationDelays.ContainsKey(type))
        {
            return 0;
        }
        return _notificationDelays[type];
    }

    public int GetNotificationsTypeCount(NotificationType type) 
    {
        if (!_notificationsCount.ContainsKey(type))
        {
            return 0;
        }
        return _notificationsCount[type];
    }

    /// <summary>
    /// Picks the on or off icon from the first info for the type. It indexes the filter dictionary
    /// directly, so the type must have been initialized by Init. Returns null when no info matches.
    /// </summary>
    public Sprite GetTargetIconFor(NotificationType type) 
    {
        foreach (NotificationTypeInfoSO typeInfo in _infos)
        {
            if(typeInfo.GetNotificationType() == type)
            {
                if (_notificationFilters[type])
                    return typeInfo.OnTargetIcon;
                return typeInfo.OffTargetIcon;
            }
        }
        return null;
        
    }
           
    /// <summary>
    /// Same lookup as GetTargetIconFor, for the highlighted icons.
    /// </summary>
    public Sprite GetHighlightIconFor(NotificationType type) 
    {
        foreach (NotificationTypeInfoSO typeInfo in _infos)
        {
            if(typeInfo.GetNotificationType() == type)
            {
                if (_notificationFilters[type])
                    return typeInfo.OnHighlightedIcon;
                return typeInfo.OffHighlightedIcon;
            }
        }
        return null;
    }
       
    /// <summary>
    /// Same lookup as GetTargetIconFor, for the pressed icons.
    /// </summary>
    public Sprite GetPressedIconFor(NotificationType type) 
    {
        foreach (NotificationTypeInfoSO typeInfo in _infos)
        {
            if(typeInfo.GetNotificationType() == type)
            {
                if (_notificationFilters[type])
                    return typeInfo.OnPressedIcon;
                return typeInfo.OffPressedIcon;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the off pressed icon whatever the filter state.
    /// </summary>
    public Sprite GetGreyedOutFor(NotificationType type)
    {
        foreach (NotificationTypeInfoSO typeInfo in _infos)
        {
            if(typeInfo.GetNotificationType() == type)
            {
                return typeInfo.OffPressedIcon;
            }
        }
        return null;
    }

    public string GetTitleTextFor(NotificationType type)
    {
        foreach (NotificationTypeInfoSO typeInfo in _infos)
        {
            if(typeInfo.GetNotificationType() == type)
            {
                return typeInfo.GetTitleLocalizedText(type);
            }
        }
        return string.Empty;
    }
        
    public string GetDescriptionTextFor(NotificationType type, List<Notification> notifications) 
    {
        foreach (NotificationTypeInfoSO typeInfo in _infos)
        {
            if(typeInfo.GetNotificationType() == type)
            {
                return typeInfo.GetNotificationDescription(type, notifications);
            }
        }
        return string.Empty;
    }

    public bool ShouldDisplayShowButton(NotificationType type) 
    {
        foreach (NotificationTypeInfoSO typeInfo in _infos)
        {
            if(typeInfo.GetNotificationType() == type)
            {
                return typeInfo.DisplayShowButton;
            }
        }
        return false;
    }

    public bool ShouldDisplayBuildButton(NotificationType type)
    {
        foreach (NotificationTypeInfoSO typeInfo in _infos)
        {
            if (typeInfo.GetNotificationType() == type)
            {
                return typeInfo.DisplayBuildButton;
            }
        }
        return false;
    }

    /// <summary>
    /// Empties the counts entirely; types not counted again afterwards read as zero through
    /// GetNotificationsTypeCount.
    /// </summary>
    public void ResetCounts() 
    {
        _notificationsCount.Clear(); 
    }

    /// <summary>
    /// Creates the entry at zero first, so the first call for a type sets it to one.
    /// </summary>
    public void AddNotificationCount(NotificationType type) 
    {
        if (!_notificationsCount.ContainsKey(type))
        {
            _notificationsCount.Add(type, 0);
        }
       
        _notificationsCount[type]++;
    }

    public void SetNotificationCount(NotificationType type, int count)
    {
        if (!_notificationsCount.ContainsKey(type))
        {
            _notificationsCount.Add(type, 0);
        }

        _notificationsCount[type] = count;
    }


    /// <summary>
    /// Flips one type's flag and notifies listeners; the type must already have an entry from Init.
    /// </summary>
    internal void ToggleType(NotificationType type)
    {
        _notificationFilters[type] = !_notificationFilters[type];
        OnFilteringChanged?.Invoke();
    }

    /// <summary>
    /// Returns false for an empty _infos list.
    /// </summary>
    public bool IsAnyFilteredON()
    {
        bool result = false;
        foreach (NotificationTypeInfoSO typeInfo in _infos)
        {
            if (GetIsNotificationFilteredON(typeInfo.GetNotificationType()))
            {
                result = true;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Returns true for an empty _infos list, since no type is found switched off.
    /// </summary>
    public bool IsAllFiltered() 
    {
        bool result = true;
        foreach (NotificationTypeInfoSO typeInfo in _infos)
        {
            if (!GetIsNotificationFilteredON(typeInfo.GetNotificationType()))
            {
                result = false;
                break;
            }
        }
        return result;
    }

}
