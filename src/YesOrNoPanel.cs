/*
 * A generic yes/no panel that forwards button clicks to serialized UnityEvents. In Awake its
 * localized texts are registered. In the main menu they use the explicit language event, document
 * and settings. Elsewhere they use the parameterless registration.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using ZalvaTor;

public class YesOrNoPanel : BaseComponentCacheBehaviour
{
    public UnityEvent onYesEvent;
    public UnityEvent onNoEvent;
    public List<ObjectLocalizedText> texts;
    public LocalizationEvent languageChangedEvent;
    public GoogleSheetDocumentLocalization docLoc;
    public HellSettings gameSettings;
    public bool mainMenu;


    protected virtual void Awake()
    {
        initLocalization();
    }

    private void initLocalization()
    {
        if (mainMenu)
        {
            foreach (var text in texts)
            {
                // The cast to TextMeshProUGUI picks the overload whose last parameter has that
                // type, which a bare null could not select unambiguously.
                text.registerEventStandalone(languageChangedEvent, docLoc, gameSettings,
                    (TextMeshProUGUI)null);
            }
        }
        else
        {
            foreach (var text in texts)
            {
                text.registerEventStandalone();
            }
        }
    }

    public void onActive()
    {
    }

    public void yesClicked()
    {
        onYesEvent.Invoke();
    }

    public void noClicked()
    {
        onNoEvent.Invoke();
    }
}
