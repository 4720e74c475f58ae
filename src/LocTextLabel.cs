using UnityEngine;
using ZalvaTor;

/// <summary>
/// Localized label that refreshes and listens for language changes while enabled.
/// </summary>
public class LocTextLabel : MonoBehaviour
{
    [SerializeField]
    private ObjectLocalizedText loc;

    private void OnEnable()
    {
        loc?.updateText();

        // in editor mode there may be no valid localization, then the main menu's one is used
        try
        {
            loc?.registerEventStandalone();
        }
        catch (System.Exception)
        {
            MainMenuController mm = MainMenuController.instance;
            
            if(mm != null)
            {
                loc?.registerEventStandalone(mm.languageChangedEvent, mm.docLoc, mm.gameSettings);
            }
        }
    }
}
