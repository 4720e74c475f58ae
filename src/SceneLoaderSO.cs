/*
 * Prepares settings and PlayerPrefs for a scenario and then loads the LoadMenu scene; LoadMainMenu
 * goes straight to the main menu. LoadScenario clears the language-changed listeners, then stores
 * the tutorial flag, the difficulty and the scenario name. It also sets LoadGame to 0 and clears
 * LoadGameName, so no saved game is asked for.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[CreateAssetMenu(menuName = "HellAssets/Utilities/SceneLoaderSO")]
public class SceneLoaderSO : ScriptableObject{
    [SerializeField]
    private HellSettings hellSettings;

    [SerializeField]
    private ScenarioConfig _sandbox;

    [Header("Test Scenario to load")]
    [SerializeField]
    private ScenarioConfig _testScenarioToLoad;

    [ContextMenu("Load Test Scenario")]
    public void LoadTestScenario() {
        LoadScenario(_testScenarioToLoad, -1); 
    }

    public void LoadScenario(ScenarioConfig scenario, int difficulty = -1){
        hellSettings.language.languageChangedEvent.languageChanged.RemoveAllListeners();
        hellSettings.showTutorial = scenario.tutorial;
        // The default of -1 leaves the stored difficulty as it was.
        if (difficulty >= 0){
            PlayerPrefs.SetInt("Difficulty", difficulty);
        }
        // This runs after the difficulty write, so tutorial scenarios always store difficulty 0,
        // whatever was passed in.
        if (scenario.tutorial){
            PlayerPrefs.SetInt("Difficulty", 0);
        }
        int tutorial = scenario.tutorial ? 1 : 0;
        PlayerPrefs.SetInt("ShowTutorial", tutorial);

        PlayerPrefs.SetInt("LoadGame", 0);
        PlayerPrefs.SetString("LoadGameName", "");

        hellSettings.scenarioName = scenario.name;
        PlayerPrefs.SetString("ScenarioName", scenario.name);

        SceneManager.LoadScene("LoadMenu");
    }

    public void LoadMainMenu()
    {
        
        SceneManager.LoadScene("MainMenu");
    }

    internal void LoadSandbox(){
        LoadScenario(_sandbox);
    }
}
