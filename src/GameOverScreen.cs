/*
 * The game-over screen. On start it registers its localized texts, and it can swap the reason
 * text. showScreen disables inverted input and shows the panel. The buttons reload the menu
 * scenes, or start the tutorial scenario by writing the settings and PlayerPrefs that the load
 * scene reads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameOverScreen : BaseComponentCacheBehaviour
{
    [SerializeField]
    private HellSettings hellSettings;
    public Button startAgainButton;
    public Button mainMenuButton;
    [SerializeField]
    private LocalizationEvent languageChangedEvent;
    [SerializeField]
    private ScenarioConfig _tutorialScenario;

    private void Awake()
    {
        // The first instance registers itself in the global registry, and later instances leave
        // that registration unchanged.
        if (!GlobalDataContainer.It.GameOverScreen)
        {
            GlobalDataContainer.It.GameOverScreen = this;
        }
    }
    private void Start()
    {
        initLocalization();
    }

    public List<ObjectLocalizedText> localizedTexts = new List<ObjectLocalizedText>();

    private void initLocalization()
    {
        foreach (ObjectLocalizedText item in localizedTexts)
        {
            item.registerEventStandalone();
        }
    }

    /// <summary>
    /// Assumes the reason text is the second entry of localizedTexts, so the list needs at least
    /// two items.
    /// </summary>
    public void SetReason(ObjectLocalizedText reasonText)
    {
        localizedTexts[1].updateSearchText(reasonText.textSearch);
        Debug.Log("Reason updated");
    }

    public void showScreen()
    {
        // Runs only while the panel is inactive, so a repeated call does not reorder it again.
        if (!IsActiveSelf())
        {
            GlobalDataContainer foo = GlobalDataContainer.It;
            if (foo != null)
            {
                foo.featuresFlagsController?.Set(FeatureFlag.InvertInput, false);
            }

            SetActive(true);
            // Puts the panel second to last among its siblings, so only the last sibling draws
            // above it.
            transform.SetSiblingIndex(transform.parent.childCount - 2);
        }
    }

    public void startAgain()
    {
        SceneManager.LoadScene("LoadMenu");

    }

    public void returnToMainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }

    /// <summary>
    /// Difficulty is forced to 0 and any saved-game load is cleared. The scenario and its tutorial
    /// flag are written both to hellSettings and to PlayerPrefs before the load scene starts.
    /// </summary>
    public void LoadTutorialGame()
    {
        PlayerPrefs.SetInt("Difficulty", 0);
        // Removes every language-change listener before the scene changes.
        hellSettings.language.languageChangedEvent.languageChanged.RemoveAllListeners();
        hellSettings.showTutorial = _tutorialScenario.tutorial;
        int showTutorial = _tutorialScenario.tutorial ? 1 : 0;
        PlayerPrefs.SetInt("ShowTutorial", showTutorial);
        PlayerPrefs.SetInt("LoadGame", 0);
        PlayerPrefs.SetString("LoadGameName", "");
        hellSettings.scenarioName = _tutorialScenario.name;
        PlayerPrefs.SetString("ScenarioName", _tutorialScenario.name);
        SceneManager.LoadScene("LoadMenu");
    }
}
