/*
 * Keeps a TextMeshPro UI label showing a LocalizedItem's text in the current language. Awake
 * subscribes UpdateText to the shared language config's change event, and OnDestroy removes it.
 * Setting an item stores it and redraws at once, and each language change redraws it while an item
 * is set.
 */
using UnityEngine;
using UnityEngine.Events;

using TMPro;

[RequireComponent(typeof(TextMeshProUGUI))]
public class LocalizedItemLabel : MonoBehaviour
{
    private TextMeshProUGUI _label;
    public TextMeshProUGUI label {
        get {
            // The required TextMeshProUGUI component is fetched on first access and cached.
            if (this._label == null) {
                this._label = this.GetComponent<TextMeshProUGUI>();
            }
            return this._label;
        }
    }

    /// <summary>
    /// Static and shared by every label, filled the same way as LocalizedItem's config: global
    /// settings first, Resources otherwise.
    /// </summary>
    private static LanguageConfig _languageConfig; 
    public LanguageConfig languageConfig {
        get {
            if (LocalizedItemLabel._languageConfig == null) {
                if (GlobalDataContainer.It) {
                    LocalizedItemLabel._languageConfig = GlobalDataContainer.It.mainSettings.language;
                } else {
                    LocalizedItemLabel._languageConfig = Resources.Load<LanguageConfig>("LanguageConfig");
                }
            }
            return LocalizedItemLabel._languageConfig;
        }
    }

    private bool hasLocalizedItem;
    public LocalizedItem localizedItem { get; private set;}


    void Awake()
    {
        this.languageConfig.languageChangedEvent.registerEvent(this.UpdateText);
    }

    void OnDestroy()
    {
        // The config is shared and outlives this label, so the listener goes with it.
        this.languageConfig.languageChangedEvent.unregisterEvent(this.UpdateText);
    }

    void UpdateText()
    {
        // With no item set, a language change leaves the label's text as it is.
        if (!this.hasLocalizedItem) return;

        var text = this.localizedItem.GetTextLocalized();
        this.label.SetText(text);
    }

    public void SetLocalizedItem(LocalizedItem aLocalizedItem)
    {
        this.hasLocalizedItem = true;
        this.localizedItem = aLocalizedItem;
        this.UpdateText();
    }

    public void ClearLocalizedItem()
    {
        // Clearing only stops later updates; the text already shown stays and localizedItem keeps
        // its last value.
        this.hasLocalizedItem = false;
    }
}
