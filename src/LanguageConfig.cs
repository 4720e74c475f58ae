/*
 * A settings asset that keeps the selected language as an int index into GameSettings.languages
 * and converts it to a short language code, alongside a LocalizationEvent reference.
 */
using TMPro;
using UnityEngine;
using Language = GameSettings.languages;

[CreateAssetMenu (menuName = "HellAssets/Settings/LanguageConfig")]
public class LanguageConfig : ScriptableObject
{
	public LocalizationEvent languageChangedEvent;
	public int selectedLanguage = (int) Language.English;

	/// <summary>
	/// The code is recomputed on every read. An index matching none of the listed languages falls
	/// back to "en", and Portugese maps to "ptbr" rather than a two-letter code.
	/// </summary>
	public string selectedLanguageCode {
		get {

			switch (selectedLanguage)
			{
				case (int) Language.Polish:
					return "pl";
				case (int) Language.English:
					return "en";
				case (int) Language.French:
					return "fr";
				case (int) Language.Italian:
					return "it";
				case (int) Language.German:
					return "de";
				case (int) Language.Spanish:
					return "es";
				case (int) Language.Russian:
					return "ru";
				case (int) Language.Chinese:
					return "zh";
				case (int) Language.Korean:
					return "ko";
				case (int) Language.Japanese:
					return "ja";
				case (int) Language.Turkish:
					return "tr";
                case (int)Language.Portugese:
                    return "ptbr";
				default:
					return "en";

			}
		}
	}
}
