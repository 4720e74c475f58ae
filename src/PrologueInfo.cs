/*
 * Shows one popup for the selected language, hides all of them on request, and opens a configured
 * link.
 */
using UnityEngine;


public class PrologueInfo : MonoBehaviour
{
    public HellSettings mainSettings;

    [SerializeField]
    private GameObject[] popups;
    public void HidePopup()
    {
        if (popups != null)
        {
            for (int i =0; i<popups.Length; i++)
            {
                popups[i].SetActive(false);
            }
        }
    }

    public void ShowPopup()
    {
        int langid = (mainSettings.language.selectedLanguage);
		// Language ids past the end of popups fall back to the popup at index 1, so at least two
		// popups must exist.
		if (langid >= popups.Length)
		{
			popups[1].SetActive(true);
			return;
		}


		GameSettings.languages thelanguage = (GameSettings.languages)(mainSettings.language.selectedLanguage);
        popups[(int)thelanguage].SetActive(true);
    }

    public string linkToFullVersion = "https://store.steampowered.com/app/1063980/Hell_Architect/";
    public void OnLinkClick()
    {
        Application.OpenURL(linkToFullVersion);
    }
}
