/*
 * Panel with three tutorial entries. Awake binds seven localized labels to the shared language
 * event with the given document and settings. Each Load handler passes one ScenarioConfig to the
 * scene loader. Enabling or disabling the panel toggles an optional blocker sprite, and ClosePanel
 * deactivates the object, which triggers the disable path.
 */
using PixelCrushers;
using TMPro;
using UnityEngine;


public class TutorialsPanel : MonoBehaviour
{
    [Header("Settings")]
    [SerializeField] LocalizationEvent languageChangedEvent;
    [SerializeField] ZalvaTor.GoogleSheetDocumentLocalization docLoc;
    [SerializeField] HellSettings gameSettings; 
    [SerializeField] SceneLoaderSO scenarioLoader;

    [Header("Tutorial Scenarios")]
    [SerializeField] ScenarioConfig basicTutorial; 
    [SerializeField] ScenarioConfig intermediateTutorial;
    [SerializeField] ScenarioConfig advancedTutorial;

    [Header("Main Localization")]
    [SerializeField] ObjectLocalizedText header;

    [Header("Basic Tutorial Localization")]
    [SerializeField] ObjectLocalizedText basicTutorialHeader;
    [SerializeField] ObjectLocalizedText basicTutorialDesc;

    [Header("Medium Tutorial Localization")]
    [SerializeField] ObjectLocalizedText intermediateTutorialHeader;
    [SerializeField] ObjectLocalizedText intermediateTutorialDesc;

    [Header("Advanced Tutorial Localization")]
    [SerializeField] ObjectLocalizedText advancedTutorialHeader;
    [SerializeField] ObjectLocalizedText advancedTutorialDesc;

    [Header("Others")]
    [SerializeField] SpriteRenderer blockerSprite;


    private void Awake()
    {
        // Registering in Awake rather than OnEnable subscribes each label once per component
        // lifetime. Each label also tries to fill itself in the selected language right away.
        header.registerEventStandalone(languageChangedEvent, docLoc, gameSettings);

        basicTutorialHeader.registerEventStandalone(languageChangedEvent, docLoc, gameSettings);
        basicTutorialDesc.registerEventStandalone(languageChangedEvent, docLoc, gameSettings);
        
        intermediateTutorialHeader.registerEventStandalone(languageChangedEvent, docLoc, gameSettings);
        intermediateTutorialDesc.registerEventStandalone(languageChangedEvent, docLoc, gameSettings);

        advancedTutorialHeader.registerEventStandalone(languageChangedEvent, docLoc, gameSettings);
        advancedTutorialDesc.registerEventStandalone(languageChangedEvent, docLoc, gameSettings);
    }

    public void OnEnable()
    {
        // The blocker is optional, so a null reference is skipped here and in OnDisable.
        if (blockerSprite != null)
        {
            blockerSprite.enabled = true;
        }
    }

    public void OnDisable()
    {
        if (blockerSprite != null)
        {
            blockerSprite.enabled = false;
        }
    }

    /// <summary>
    /// The three Load handlers differ only in which serialized ScenarioConfig they pass to
    /// scenarioLoader.
    /// </summary>
    public void LoadBasicTutorial()
    {
        scenarioLoader.LoadScenario(basicTutorial);
    }

    public void LoadIntermediateTutorial()
    {
        scenarioLoader.LoadScenario(intermediateTutorial);
    }

    public void LoadAdvancedTutorial()
    {
        scenarioLoader.LoadScenario(advancedTutorial);
    }

    public void ClosePanel()
    {
        // Deactivating runs OnDisable, which hides the blocker sprite.
        this.gameObject.SetActive(false);
    }

}
