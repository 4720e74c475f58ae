/*
 * Starts a sandbox game on a map from the sandbox maps list. The map is chosen at random, by a
 * 1-based console command index, or as a given map. Each path writes the chosen map into the
 * sandbox scenario config, which Awake finds by name. LoadMap then sets the scenario name, turns
 * the tutorial off, writes PlayerPrefs for a new game and loads the LoadMenu scene. Command
 * handlers are registered only while this component is enabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Opencoding.CommandHandlerSystem;

public class SandboxRandomMapLoader : MonoBehaviour
{
    [SerializeField]
    private ScenariosListConfig scenariosListConfig;
    [SerializeField]
    private SandboxRandomMapsHolderSO sandboxRandomMaps;
    [SerializeField]
    private string sandboxScenarioName = "ScenarioData_Sandbox";
    [SerializeField]
    private HellSettings hellSettings;
    [SerializeField]
    private LocalizationEvent languageChangedEvent;

    private ScenarioConfig sandboxScenario;
    private MapDataInfo randomMap;

    public SandboxRandomMapsHolderSO MapsHolder => sandboxRandomMaps;

    private void Awake()
    {
        // If this lookup fails, every method that sets a map logs an error and returns.
        sandboxScenario = scenariosListConfig.GetScenario(sandboxScenarioName);
    }

    private void OnEnable()
    {
        CommandHandlers.RegisterCommandHandlers(this);
    }

    private void OnDisable()
    {
        CommandHandlers.UnregisterCommandHandlers(this);
    }

    public void LoadMap()
    {
        hellSettings.scenarioName = "ScenarioData_Sandbox";
        hellSettings.showTutorial = false;
        PlayerPrefs.SetInt("LoadGame", 0);
        PlayerPrefs.SetString("LoadGameName", "");
        PlayerPrefs.SetInt("GameType", 1);
        PlayerPrefs.SetInt("ScenarioID", 2);
        PlayerPrefs.SetInt("ShowTutorial", 0);
        // Removes every listener from the language change event before the scene is replaced.
        languageChangedEvent.languageChanged.RemoveAllListeners();
        // Single mode unloads the current scenes before LoadMenu loads.
        SceneManager.LoadScene("LoadMenu", LoadSceneMode.Single);
    }

    public void DrawRandomSandboxMap()
    {
        if(sandboxScenario == null)
        {
            Debug.LogError("Wrong name of the sandbox scenario. Fix it!!!");
            return;
        }

        // Integer Random.Range excludes its maximum, so any list index can come up. This method
        // only sets the map and does not call LoadMap.
        int randomMapIndex = Random.Range(0, sandboxRandomMaps.SandboxRandomMaps.Count);
        randomMap = sandboxRandomMaps.SandboxRandomMaps[randomMapIndex];
        sandboxScenario.scenarioMap = randomMap;
    }

    [CommandHandler]
    public void runGameWithSandboxMap(int indx)
    {
        if (sandboxScenario == null)
        {
            Debug.LogError("Wrong name of the sandbox scenario. Fix it!!!");
            return;
        }

        // indx is 1-based: 1 picks the first map, while 0 or anything past the count is rejected
        // with a warning.
        if (indx - 1 >= sandboxRandomMaps.SandboxRandomMaps.Count || (indx - 1) < 0)
        {
            Debug.LogWarning("There is no map with that index");
            return;
        }

        randomMap = sandboxRandomMaps.SandboxRandomMaps[indx - 1];
        sandboxScenario.scenarioMap = randomMap;

        LoadMap();
    }

    public void runGameArchitectMode(MapDataInfo map)
    {
        if (sandboxScenario == null)
        {
            Debug.LogError("Wrong name of the sandbox scenario. Fix it!!!");
            return;
        }

        // Finds the map by reference; a map that is not in the list starts nothing.
        int index = -1;
        for(int i = 0; i < sandboxRandomMaps.SandboxRandomMaps.Count; ++i)
        {
            if (map == sandboxRandomMaps.SandboxRandomMaps[i])
            {
                index = i;
                break;
            }
        }

        if(index != -1)
        {
            randomMap = sandboxRandomMaps.SandboxRandomMaps[index];
            sandboxScenario.scenarioMap = randomMap;

            LoadMap();
        }
    }
}
