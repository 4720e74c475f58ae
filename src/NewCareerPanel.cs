/*
 * Collects a name for a new career and, when it is valid, starts a fresh game by writing LoadGame
 * 0 and an empty LoadGameName to PlayerPrefs and loading the LoadMenu scene.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using ZalvaTor.HellArchitect.Map;

public class NewCareerPanel : MonoBehaviour
{
    public string currentName = " ";
    public MainMenuController mainMenu;

	public GameObject emptyString;
    public TMP_InputField inputNameField;


    public void hellNameChanged(string changed)
    {
        this.currentName = changed;
        // Typing only ever hides the warning; applyClicked is what shows it.
        if (this.isNameValid())
        {
            this.emptyString.SetActive(false);
        }
    }

    public void onActive()
    {
        this.emptyString.SetActive(false);
        this.inputNameField.text = "";
    }

    private bool isNameValid()
    {
        // Valid means non-empty and not starting with a space, so the initial single space or "
        // Hell" is rejected, while later spaces are allowed.
        if (this.currentName.Length > 0 && this.currentName[0] != ' ') return true;
        return false;
    }

    public void applyClicked()
    {
        if (this.isNameValid())
        {
            PlayerPrefs.SetInt("LoadGame", 0);
            PlayerPrefs.SetString("LoadGameName", "");
            this.mainMenu.languageChangedEvent.languageChanged.RemoveAllListeners();
            SceneManager.LoadScene("LoadMenu");
        }
        else
        {
            this.emptyString.SetActive(true);
        }
    }

    public void declineClicked()
    {
        // The career button is on while this panel is open, so this toggle closes the panel.
        this.mainMenu.newCareerClicked();
    }
}
