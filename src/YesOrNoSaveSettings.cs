/*
 * Shows and hides a save-settings prompt. Hide notifies subscribers before deactivating the
 * object.
 */
using System;

public class YesOrNoSaveSettings: BaseComponentCacheBehaviour
{
    public Action onYesOrNoSaveSettingsHide;
    
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        onYesOrNoSaveSettingsHide?.Invoke();
        gameObject.SetActive(false);
    }
}
