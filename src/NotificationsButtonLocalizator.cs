/*
 * Sets the notification button's localized text a short delay after Start, appends the key-binding
 * hint for opening the notification panel, then registers the text's standalone event.
 */
using UnityEngine;

[DefaultExecutionOrder(-99999)]
public class NotificationsButtonLocalizator : MonoBehaviour
{
    [SerializeField]
    private ObjectLocalizedText notificationButtonLocalizedTezt = null;

    // Start is called before the first frame update
    void Start()
    {
        Invoke(nameof(setLocalizationText), 0.01f);
    }

    private void setLocalizationText() 
    {
        notificationButtonLocalizedTezt.updateTextObject(GlobalDataContainer.It.localizationHandler.NotificationButton);
        KeyBindingController.appendKeybindHint(notificationButtonLocalizedTezt, GlobalDataContainer.It.inputSystem.Input.Keybindings.ShowNotificationPanel);
        notificationButtonLocalizedTezt.registerEventStandalone();
    }
}
