/*
 * Abstract scenario element that carries a LocalizedItem and passes text lookup and the localized
 * check on to it.
 */
using UnityEngine;

public abstract class ScenarioLocalizedElement : ScenarioElement
{
    public LocalizedItem localization;
    void OnEnable() {
    }
    public string GetTextLocalized() {
        return localization.GetTextLocalized();
    }

    public virtual bool IsLocalized() {
        return localization.IsLocalized();
    }
}
