/*
 * Drives one filter button for a single NotificationType, using the shared NotificationsFilters
 * asset for counts, filter state and sprites. While enabled it listens to
 * NotificationViewer.OnNotificationsUpdate and refreshes a count badge. Pointer enter, down and
 * exit swap the button sprite, and pointer up toggles the type's filter, refreshes the badge and
 * raises OnClicked.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class FilteringButtonConfigurator : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField]
    private NotificationsFilters _filters;
    [SerializeField]
    private TextMeshProUGUI _amountsText;
    [SerializeField]
    private NotificationType _type;
    [SerializeField]
    private Button _filteringButton;
    [SerializeField]
    private Image _buttonImage;
    [SerializeField]
    private Color _enabledColor;
    [SerializeField]
    private Color _disabledColor;

    [SerializeField]
    private UnityEvent OnClicked = new UnityEvent();

    /// <summary>
    /// Missing references are filled from components on this GameObject, and the badge is refreshed
    /// at once so it is correct before the first update event.
    /// </summary>
    private void OnEnable()
    {
        if (!_filteringButton)
        {
            _filteringButton = GetComponent<Button>();
        }

        if (!_buttonImage)
        {
            _buttonImage = GetComponent<Image>();
        }

        NotificationViewer.OnNotificationsUpdate += HandleNotificationsButtonDisplay;
        HandleNotificationsButtonDisplay();
    }

    private void OnDisable()
    {
        NotificationViewer.OnNotificationsUpdate -= HandleNotificationsButtonDisplay;
    }

    private void HandleNotificationsButtonDisplay()
    {
        int notifsTypeCount = _filters.GetNotificationsTypeCount(_type);

        // The badge is hidden when the type has no notifications; otherwise it shows the count,
        // coloured with _disabledColor while this type's filter is ON and _enabledColor when it is
        // not.
        if (notifsTypeCount > 0)
        {
            _amountsText.gameObject.SetActive(true);
            _amountsText.text = notifsTypeCount.ToString();
            
            if (_filters.GetIsNotificationFilteredON(_type))
            {
                _amountsText.color = _disabledColor;
            }
            else
            {
                _amountsText.color = _enabledColor;
            }
        }
        else
        {
            _amountsText.gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Picks the resting sprite: the target icon when this type is filtered ON or when no filter is
    /// ON at all, and the greyed-out icon when some other type is filtered ON but this one is not.
    /// </summary>
    public void UpdateDisplay()
    {
        if (_filters.GetIsNotificationFilteredON(_type))
        {
            _buttonImage.sprite = _filters.GetTargetIconFor(_type);
        }
        else if(!_filters.GetIsNotificationFilteredON(_type) && _filters.IsAnyFilteredON())
        {
            _buttonImage.sprite = _filters.GetGreyedOutFor(_type);
        }
        else if(!_filters.GetIsNotificationFilteredON(_type) && !_filters.IsAnyFilteredON())
        {
            _buttonImage.sprite = _filters.GetTargetIconFor(_type);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        _buttonImage.sprite = _filters.GetHighlightIconFor(_type);
    }

    public void OnPointerExit(PointerEventData eventData)
    { 
        UpdateDisplay();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        _buttonImage.sprite = _filters.GetPressedIconFor(_type);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // This method does not call UpdateDisplay, so the pressed sprite stays until UpdateDisplay
        // runs, as it does on OnPointerExit.
        _filters.ToggleType(_type);
        HandleNotificationsButtonDisplay();
        OnClicked?.Invoke();
    }
}
