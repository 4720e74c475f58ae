using UnityEngine;

namespace ZalvaTor
{
    /// <summary>
    /// One localized text row: its name, where it is used, and its text in each language, indexed
    /// by LanguageConfig.selectedLanguage.
    /// </summary>
    [System.Serializable]
    public class DataLocalizationText : DataAbstract
    {
        public int id;
        public string name = "";
        public string whereIsUsed = "";
        public string[] languages;

        public int ID()
        {
            return id;
        }

        /// <summary>
        /// The text in the selected language: the running game's setting, or the LanguageConfig
        /// asset in Resources when no game scene is loaded.
        /// </summary>
        public string getText()
        {
            LanguageConfig language = GlobalDataContainer.It
                ? GlobalDataContainer.It.mainSettings.language
                : Resources.Load<LanguageConfig>("LanguageConfig");
            return getText(language.selectedLanguage);
        }

        public string getText(int languageIndex)
        {
            return languages[languageIndex];
        }
    }
}
