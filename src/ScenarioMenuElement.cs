/*
 * Draws one scenario tile in the scenario menu. With a config, it shows the config's localized
 * title, description and preview and becomes clickable through `isActive`. With null, it shows the
 * locked header and description, translated for the selected language, on the unavailable
 * background. `setLockedObjects` can copy locked-text settings from shared objects into this
 * tile's own objects.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScenarioMenuElement : MonoBehaviour
{
    [Header("UI Elements")] 
    public Image previewImage;
    public LocalizedItemLabel titleLocalizedItemLabel;
    public TextMeshProUGUI title;
    public TextMeshProUGUI description;
    public LocalizedItemLabel descriptionLocalizedItemLabel;

    public Image background;

    [Header("SpriteElements")] public Sprite slotAvailableImage;
    public Sprite slotUnavailableImage;

    public ObjectLocalizedText scenarioLockedHeader;
    public ObjectLocalizedText scenarioLockedDescription;
    
    public TextMeshProUGUI debugTextContainer;
    
    private ScenarioDataInPanel _scenarioDataOld;

    /// <summary>
    /// Set only by SetData: true with a config, false for a locked tile; the menu checks it before
    /// starting a scenario.
    /// </summary>
    public bool isActive { get; private set; }

    public ScenarioConfig scenarioConfig;

    public void SetData(ScenarioDataInPanel data, HellSettings settings)
    {
        
    }
    public void SetData(ScenarioConfig aScenarioConfig, HellSettings hellSettings, LocalizationEvent languageChanged , ZalvaTor.GoogleSheetDocumentLocalization documentLocalization)
    {
        scenarioConfig = aScenarioConfig;
        if (aScenarioConfig)
        {
            titleLocalizedItemLabel.SetLocalizedItem(aScenarioConfig.localization);
            descriptionLocalizedItemLabel.SetLocalizedItem(aScenarioConfig.descriptionLocalization);
            isActive = true;
            setScenarioVisualEnabled(hellSettings.language.selectedLanguage);
        }
        else
        {
            // Locked tiles register their locked texts for language-change updates, targeting the
            // title and description labels.
            scenarioLockedHeader.registerEventStandalone(languageChanged,documentLocalization,hellSettings, titleLocalizedItemLabel.label);
            scenarioLockedDescription.registerEventStandalone(languageChanged,documentLocalization,hellSettings, descriptionLocalizedItemLabel.label);
            isActive = false;
            setScenarioVisualDisabled(hellSettings.language.selectedLanguage);
        }
    }

    /// <summary>
    /// Copies the text settings into this tile's own locked-text objects instead of sharing the
    /// given ones, and sends the locked description to this tile's description label.
    /// </summary>
    public void setLockedObjects(ObjectLocalizedText newHeader, ObjectLocalizedText newDescription)
    {
        copyObjLocalizedDataTo(newHeader, scenarioLockedHeader);
        copyObjLocalizedDataTo(newDescription, scenarioLockedDescription);
        scenarioLockedDescription.optionalTextContainer = description;
        debugTextContainer = newHeader.optionalTextContainer;
    }

    private void copyObjLocalizedDataTo(ObjectLocalizedText copyFrom, ObjectLocalizedText copyTo)
    {
        copyTo.textLocalized = copyFrom.textLocalized;
        copyTo.textSearch = copyFrom.textSearch;
        copyTo.usedDocLoc = copyFrom.usedDocLoc;
        copyTo.usedSettings = copyFrom.usedSettings;
    }
    

    private void setScenarioVisualEnabled(int languageIndex)
    {
        background.sprite = slotAvailableImage;
        // The preview is replaced only when the config has one, so the prefab's image stays
        // otherwise.
        if (scenarioConfig.previewImage != null)
        {
            previewImage.sprite = scenarioConfig.previewImage;
        }
    }
    private void setScenarioVisualDisabled(int languageIndex)
    {
        background.sprite = slotUnavailableImage;
        // Each locked text is applied only if it is assigned, for the selected language index.
        if (scenarioLockedHeader != null)
        {
            title.text = scenarioLockedHeader.getText(languageIndex);
        }
        if(scenarioLockedDescription!=null)
        {
            description.text = scenarioLockedDescription.getText(languageIndex);
        }
    }

    public void StartScenario(HellSettings hellSettings)
    {
        // A locked tile returns at once.
        if (!isActive)
        {
            return;
        }
    }
}
