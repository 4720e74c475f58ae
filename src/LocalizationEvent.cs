/*
 * A shared asset through which components hear of a language change. Listeners are added and
 * removed through its methods, and callEvent invokes every one.
 */
using UnityEngine;
using UnityEngine.Events;


[CreateAssetMenu(menuName = "EngineAssets/System/Events/LocalizationEvent")]
public class LocalizationEvent : ScriptableObject
{
    public UnityEvent languageChanged;

    public void registerEvent(UnityAction call)
    {
        languageChanged.AddListener(call);
    }

    public void unregisterEvent(UnityAction call)
    {
        languageChanged.RemoveListener(call);
    }

    public void callEvent()
    {
        languageChanged.Invoke();
    }
}
