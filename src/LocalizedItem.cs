/*
 * A serializable pair of a Dialogue System database and an item name used as the localization key;
 * its text is the item's field named after the selected language code. The language config is held
 * in one static field shared by all instances. It is taken from the global settings when they
 * exist, otherwise loaded from Resources, and kept after that.
 */
using System;

using UnityEngine;

using PixelCrushers.DialogueSystem;

/// <summary>
/// POD struct to temporarily hold localization information for items.
/// </summary>
[Serializable]
public struct LocalizedItem
{
    private static LanguageConfig _languageConfig; 

    public DialogueDatabase dialogueDatabase;
    public string localizationKey;

    public string language {
        get {
            // The config object is fetched once; later language changes come through its
            // selectedLanguageCode, read on every call.
            if (LocalizedItem._languageConfig == null) {
                if (GlobalDataContainer.It) {
                    LocalizedItem._languageConfig = GlobalDataContainer.It.mainSettings.language;
                } else {
                    LocalizedItem._languageConfig = Resources.Load<LanguageConfig>("LanguageConfig");
                }
            }

            return LocalizedItem._languageConfig.selectedLanguageCode;
        }
    }

    public Item GetItem()
    {
        if (String.IsNullOrEmpty(this.localizationKey))
        {
            return null;
        }

        return this.dialogueDatabase?.GetItem(this.localizationKey);
    }

    public string GetTextLocalized()
    {
        var item = this.GetItem();
        // With no key, database or matching item, null is returned rather than an empty string.
        if (item == null)
        {
            return null;
        }

        return item.GetFieldValue(this.language);
    }

    public bool IsLocalized()
    {
        return this.GetItem() != null;
    }
}
