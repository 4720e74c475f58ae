// Stand-in for Pixel Crushers Common (PixelCrushers): text tables of localized fields, StringField and UILocalizationManager.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PixelCrushers
{
    /// <summary>Fields by id, each with a text per language id; languages by name (id 0 is the default language).</summary>
    public class TextTable : ScriptableObject
    {
        /// <summary>The language that StringFields show, set through UILocalizationManager.</summary>
        public static string currentLanguage = string.Empty;

        public Dictionary<string, int> languages = new Dictionary<string, int>();
        public Dictionary<int, TextTableField> fields = new Dictionary<int, TextTableField>();

        public bool HasLanguage(string languageName) => languages.ContainsKey(languageName);

        public TextTableField GetField(string fieldName)
        {
            foreach (var field in fields.Values)
            {
                if (field.fieldName == fieldName)
                    return field;
            }
            return null;
        }

        /// <summary>The field's text in that language, or in the default language where it has none; empty for an unknown field.</summary>
        public string GetFieldTextForLanguage(string fieldName, int languageID) => TextOf(GetField(fieldName), languageID);

        /// <summary>An unknown language name reads the default language.</summary>
        public string GetFieldTextForLanguage(string fieldName, string language) => GetFieldTextForLanguage(fieldName, LanguageID(language));

        internal string GetFieldTextForLanguage(int fieldID, string language)
        {
            fields.TryGetValue(fieldID, out var field);
            return TextOf(field, LanguageID(language));
        }

        int LanguageID(string language) => language != null && languages.TryGetValue(language, out int id) ? id : 0;

        static string TextOf(TextTableField field, int languageID)
        {
            if (field == null)
                return string.Empty;
            string text = field.GetTextForLanguage(languageID);
            return string.IsNullOrEmpty(text) ? field.GetTextForLanguage(0) : text;
        }
    }

    [Serializable]
    public class TextTableField
    {
        public string fieldName;
        public Dictionary<int, string> texts = new Dictionary<int, string>();

        public string GetTextForLanguage(int languageID) => texts.TryGetValue(languageID, out var text) ? text : string.Empty;
    }

    /// <summary>A plain text, or a reference to a text-table field that is read in the current language.</summary>
    [Serializable]
    public class StringField
    {
        public string text;
        public TextTable textTable;
        public int textTableFieldID;

        public string value => textTable != null && textTable.fields.ContainsKey(textTableFieldID)
            ? textTable.GetFieldTextForLanguage(textTableFieldID, TextTable.currentLanguage)
            : text;

        public override string ToString() => value;
    }

    /// <summary>The component that holds the current UI language.</summary>
    public class UILocalizationManager : MonoBehaviour
    {
        static UILocalizationManager s_instance;

        /// <summary>The scene's manager, made on a new GameObject when there is none.</summary>
        public static UILocalizationManager instance
        {
            get
            {
                if (s_instance == null)
                    s_instance = FindObjectOfType<UILocalizationManager>() ?? new GameObject("UILocalizationManager").AddComponent<UILocalizationManager>();
                return s_instance;
            }
        }

        public string currentLanguage
        {
            get => TextTable.currentLanguage;
            set => TextTable.currentLanguage = value;
        }
    }
}

namespace PixelCrushers.Wrappers
{
    public class TextTable : PixelCrushers.TextTable { }
}
