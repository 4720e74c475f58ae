/*
 * Scenario selection menu. On Start it registers the header texts for language updates, creates at
 * least three tiles from the first child tile and fills them with the menu scenarios, leaving
 * extra tiles locked. A click on an unlocked tile either opens the difficulty popup or, for
 * scenarios without difficulty, sets difficulty 0. Either way it then stores the scenario settings
 * in `hellSettings` and PlayerPrefs and loads the next scene.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZalvaTor;
using Scrollbar = UnityEngine.UI.Scrollbar;

public class ScenariosMenuControl : MonoBehaviour
{
    public List<ScenarioDataInPanel> scenarios = new();
    public int scenarioMenuElementsCount = 6;
    public SpriteRenderer blockerSprite;
    
    [Header("Core")]
    public Scrollbar scroll;
    public ScrollRect scrollRect;
    
    private List<ScenarioConfig> _scenarios;
    
    private List<ScenarioMenuElement> _scenarioMenuElements = new();
    private ScenarioMenuElement _scenarioMenuElementPrefab;

    public TextMeshProUGUI scenarioHeader;
    public TextMeshProUGUI scenarioDescription;
    public ObjectLocalizedText scenarioHeaderText;
    public ObjectLocalizedText scenarioDescriptionText;
    public LocalizationEvent languageChanged;
    public RectTransform scenarioHeaderRectTransform;
    public DifficultyPopup difficultyPopup;

    [SerializeField] private HellSettings hellSettings;

    public GoogleSheetDocumentLocalization documentLocalization;
    
    private void Start()
    {
        scenarioHeaderText.registerEventStandalone(languageChanged, documentLocalization, hellSettings);
        scenarioDescriptionText.registerEventStandalone(languageChanged, documentLocalization, hellSettings);
        if (scenarioHeaderRectTransform != null)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(scenarioHeaderRectTransform);
        }

        InitScenarios();
    }

    private void InitScenarios()
    {
        _scenarios = ScenarioConfig.GetMenuItems();
        // At least three tiles are always shown; for example, one scenario gives three tiles, two
        // of them locked.
        InitScenarioMenuElementsCount(Mathf.Max(3, _scenarios.Count));

        LoadScenarios();
    }

    private void InitScenarioMenuElementsCount(int scenariosCount)
    {
        // The tile already in the hierarchy serves both as tile 0 and as the template for clones.
        _scenarioMenuElementPrefab = GetComponentInChildren<ScenarioMenuElement>();
        _scenarioMenuElements.Add(_scenarioMenuElementPrefab);
        _scenarioMenuElementPrefab.GetComponentInChildren<Button>().onClick.AddListener(() => { elementClicked(0); });
        int id = 1;
        while (_scenarioMenuElements.Count < scenariosCount)
        {
            var el = Instantiate(_scenarioMenuElementPrefab, _scenarioMenuElementPrefab.transform.parent);
            // Each listener captures its own copy of the index; capturing `id` itself would give
            // every button the final count.
            int id2=id;
            el.GetComponentInChildren<Button>().onClick.AddListener(() => { elementClicked(id2); });
            id++;
            _scenarioMenuElements.Add(el);
        }

        scroll.value = 1;
        // The top position is applied again at the end of the frame, after the new tiles have been
        // laid out.
        StartCoroutine(FixStartScrollValue());
    }

    private IEnumerator FixStartScrollValue()
    {
        yield return new WaitForEndOfFrame();
        scrollRect.verticalNormalizedPosition = 1;
    }

    private void OnEnable()
    {
        scroll.size = 0;
        if (scenarioHeaderRectTransform != null)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(scenarioHeaderRectTransform);
        }
        // The blocker sprite is visible only while this menu is enabled.
        blockerSprite.enabled = true;
    }

    private void OnDisable()
    {
        blockerSprite.enabled = false;
    }
    private void Update()
    {
        scroll.size = 0;
    }

    public void LoadScenarios()
    {
        for (int i = 0; i < _scenarioMenuElements.Count; ++i)
            _scenarioMenuElements[i].SetData(i < _scenarios.Count ? _scenarios[i] : null, hellSettings, languageChanged, documentLocalization);
    }

    public void elementClicked(int id)
    {
        // Ignores out-of-range ids and locked tiles.
        if (_scenarioMenuElements.Count > id && _scenarioMenuElements[id].isActive && _scenarioMenuElements[id].scenarioConfig != null)
        {
             if (!_scenarioMenuElements[id].scenarioConfig.showDifficultyLevel)
             {
                 handleLoadTutorial(id);
                 return;
             }
             // The scenario loads only from the popup's callback.
             difficultyPopup.Open(() =>
             {
                 handleScenarioLoad(id);
             });
        }
    }

    private void handleLoadTutorial(int id)
    {
        // Scenarios without a difficulty choice always run at difficulty 0.
        PlayerPrefs.SetInt("Difficulty", 0);
        handleScenarioLoad(id);
    }

    private void handleScenarioLoad(int id)
    {
        SetScenarioSettings(_scenarioMenuElements[id].scenarioConfig);
        // Clears every listener on the language event before the scene changes.
        hellSettings.language.languageChangedEvent.languageChanged.RemoveAllListeners();
        // The scenario asset named "ScenarioData_Prolog" loads "PrologueIntro"; every other
        // scenario loads "LoadMenu".
        if (_scenarioMenuElements[id].scenarioConfig.name == "ScenarioData_Prolog")
        {
            SceneManager.LoadScene("PrologueIntro");
        }
        else
        {
           SceneManager.LoadScene("LoadMenu");
        }
    }
    
    public void onActive()
    {
        if (scenarioHeaderRectTransform != null)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(scenarioHeaderRectTransform);
        }
    }

    public void loadGame(string name_)
    {
    }

   private void SetScenarioSettings(ScenarioConfig scenario)
    {
        hellSettings.showTutorial = scenario.tutorial;
        int tutorialValue = scenario.tutorial ? 1 : 0;
        PlayerPrefs.SetInt("ShowTutorial", tutorialValue);
        // Marks the next start as a new game with no save name to load.
        PlayerPrefs.SetInt("LoadGame", 0);
        PlayerPrefs.SetString("LoadGameName", "");
        hellSettings.scenarioName = scenario.name;
        PlayerPrefs.SetString("ScenarioName", scenario.name);
    }
}
