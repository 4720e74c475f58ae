/*
 * Settings menu that binds dropdowns, sliders and toggles to a GameSettingsSaveLoad record. Each
 * change is applied to the engine, the audio settings or the game settings, and the record is
 * stored as JSON in gameSettings.json under the persistent data path. OnEnable wires the
 * listeners, fills the resolution and quality lists, and loads either the file or the defaults.
 * LoadSettings reads the file back into the record and the controls, and applyAllSettings replays
 * every handler so engine state matches the controls. Closing compares the record with the file or
 * defaults and shows the save prompt only when they differ.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PixelCrushers;

public class GameSettingsPanel : MonoBehaviour
{
    [SerializeField] Animator _Animator;
    public GameObject panel;
    public GameObject controlsPanel;
    //Necessary components
    public Dropdown LanguageDropdown;
    public Dropdown ResolutionDropdown;
    /// <summary>
    /// Set to the resolution most recently applied by resolutionChange.
    /// </summary>
    public Resolution tmp;
    public Dropdown QualityDropdown;

    public Slider uiScaleSlider;
    public Slider AudioVolumeSlider;
    public Slider MusicVolumeSlider;
    public Slider SoundsVolumeSlider;
    public Slider DialoguesVolumeSlider;
    public Slider TorturesVolumeSlider;

    public Toggle FullscreenToggle;
    public Toggle censoredToggle;
    public Toggle censoredBloodToggle;
    public Toggle vSyncToggle;
    public Toggle tutorialToggle;

    public YesOrNoSaveSettings yesOrNoSaveSettings;

    public Image blockerImage;
    public SpriteRenderer blockerRenderer;

    public UIPreset uiScaleManager;
    public RectTransform headerRect;
    public RectTransform controlsHeaderRect;

    private Resolution[] resolutions;
    public GameSettings defaultSettings;

    /// <summary>
    /// Live record that every handler writes into; SaveSettings serializes it and
    /// CheckIfSettingsWereChanged compares it.
    /// </summary>
    GameSettingsSaveLoad currentSettings;
    GameSettingsSaveLoad onLoadSettings;

    public AudioSettings audioSettings;
    public HellSettings hellSettings;
    public MenuUniversalData menuUniversalData;


    [Header("Scale settings")]
    public RectTransform onResolutionChangeTransform;
    public List<RectTransform> onResolutionChangeTransforms= new List<RectTransform>();
    /// <summary>
    /// Scale used at the smallest listed screen width; resolutionChangedScale moves it toward 1 as
    /// the width grows.
    /// </summary>
    public float maxScale = 1.6f;

    /// <summary>
    /// Raised with the slider value whenever the UI scale is set, and once more at the end of
    /// applyAllSettings.
    /// </summary>
    public static event Action<float> onChangeOfTheUISize;
    /// <summary>
    /// Stops repeated OnEnable calls from registering the texts and language listeners twice.
    /// </summary>
    private bool localizationInited = false;

    public ZalvaTor.GoogleSheetDocumentLocalization docLoc;

    public LocalizationEvent localizationEvent;
    [Header("Localization")]
    public List<ObjectLocalizedText> settingsTexts;
    public List<ObjectLocalizedText> controlTexts;
    public List<ObjectLocalizedText> languagesAvailableTexts;
    public List<ObjectLocalizedText> qualitiesAvailableTexts;

    /// <summary>
    /// Registers every localized text in the four lists with the shared localization event, and
    /// rebuilds the language and quality options whenever the language changes.
    /// </summary>
    void initLocalization()
    {
        if (localizationInited) { return; }
        foreach (ObjectLocalizedText text in settingsTexts)
        {
            text.registerEventStandalone(localizationEvent, docLoc, hellSettings);
        }
        foreach (ObjectLocalizedText text in controlTexts)
        {
            text.registerEventStandalone(localizationEvent, docLoc, hellSettings);
        }
        foreach (ObjectLocalizedText text in languagesAvailableTexts)
        {
            text.registerEventStandalone(localizationEvent, docLoc, hellSettings);
        }
        foreach (ObjectLocalizedText text in qualitiesAvailableTexts)
        {
            text.registerEventStandalone(localizationEvent, docLoc, hellSettings);
        }

        localizationEvent.languageChanged.AddListener(loadLanguages);
        localizationEvent.languageChanged.AddListener(loadQualities);

        localizationInited = true;
    }

    /// <summary>
    /// Maps the width linearly between the first and last entries of Screen.resolutions to a scale
    /// from maxScale down to 1. Example with maxScale 1.6 and widths 1280 to 3840: 2560 gives k =
    /// 0.5, so the scale is 1.6 - 0.3 = 1.3. Because of Abs, a width below the first entry also
    /// lowers the scale, and Max keeps the result at 1 or more.
    /// </summary>
    private void resolutionChangedScale(float resWidth)
    {
        if (onResolutionChangeTransform == null) { return; }

        float a = Screen.resolutions[0].width;
        float b = Screen.resolutions[Screen.resolutions.Length - 1].width - a;
        float k = (resWidth - a) / b;

        float scaleDiff = maxScale - 1;
        float newScale = Mathf.Max(1, maxScale - Mathf.Abs(scaleDiff*k));
        // Only x and y are scaled; the existing z scale is kept.
        Vector3 newVector3 = new Vector3(newScale, newScale, onResolutionChangeTransform.localScale.z);

        onResolutionChangeTransform.localScale = newVector3;
        foreach (RectTransform rectTrans in onResolutionChangeTransforms)
        {
            rectTrans.localScale = newVector3;
        }

    }
    /// <summary>
    /// Both triggers are reset before Open is set, so a trigger still pending from an earlier open
    /// or close cannot fire after this one.
    /// </summary>
    public void Show()
    {
        _Animator.ResetTrigger("Open");
        _Animator.ResetTrigger("Close");
        _Animator.SetTrigger("Open");
        if (blockerRenderer != null)
        {
            blockerRenderer.enabled = true;
        }

        // Reloads from the file so the controls show the saved values.
        LoadSettings();

        rebuildHeaderLayoutGroup();
        // Rebuilds the header now and again 0.04 s later. Invoke finds the method by its string
        // name, so renaming rebuildHeaderLayoutGroup silently stops the second rebuild.
        Invoke("rebuildHeaderLayoutGroup", 0.04f);
    }

    private void rebuildHeaderLayoutGroup()
    {
        if (headerRect != null)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)headerRect);
        }
    }

    public void Hide(ButtonState button)
    {
        Hide();
        button.setOffSprite();
    }

    /// <summary>
    /// Without menuUniversalData the button keeps the plain off sprite set by Hide(button);
    /// otherwise the sprite is set again with the not-clicked font colour.
    /// </summary>
    public void HideWithButtonDisabledColor(ButtonState button)
    {
        Hide(button);
        if (menuUniversalData == null){ return; }
        button.setOffSprite(menuUniversalData.menuButtonNotClickedFontColor);
    }

    /// <summary>
    /// Reloading before closing puts the controls and the applied settings back to the saved file
    /// or the defaults, so unsaved edits are dropped on close.
    /// </summary>
    public void Hide()
    {
        LoadSettings();
        _Animator.ResetTrigger("Open");
        _Animator.ResetTrigger("Close");
        _Animator.SetTrigger("Close");

        if (blockerRenderer != null)
        {
            blockerRenderer.enabled = false;
        }

        // The controls subpanel is closed together with the main panel.
        if (controlsPanel.activeSelf)
        {
            hideControlsPanel();
        }
    }
    /// <summary>
    /// Chooses Open or Close from whether panel is currently active in the hierarchy.
    /// </summary>
    public void togglePanel()
    {
        _Animator.ResetTrigger("Open");
        _Animator.ResetTrigger("Close");
        if (!panel.activeInHierarchy)
        {
            _Animator.SetTrigger("Open");
        }
        else
        {
            _Animator.SetTrigger("Close");
        }

        // An already active controls subpanel is shown again, which rebuilds its header layout.
        if (controlsPanel.activeSelf)
        {
            showControlsPanel();
        }
    }

    /// <summary>
    /// The header is rebuilt right after activation so its layout reflects the new state
    /// immediately, not at the next layout pass.
    /// </summary>
    public void showControlsPanel()
    {
        controlsPanel.SetActive(true);
        if(controlsHeaderRect != null)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)controlsHeaderRect);
        }

    }
    public void hideControlsPanel()
    {
        controlsPanel.SetActive(false);
        if (controlsHeaderRect != null)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)controlsHeaderRect);
        }
    }

    /// <summary>
    /// Rebuilds the quality labels in the selected language. The caption is set by hand because
    /// editing options does not refresh it, and the dropdown value indexes qualitiesAvailableTexts,
    /// so it must stay inside that list.
    /// </summary>
    void loadQualities()
    {
        QualityDropdown.options.Clear();
        foreach (ObjectLocalizedText text in qualitiesAvailableTexts)
        {
            QualityDropdown.options.Add(new Dropdown.OptionData(text.getText(hellSettings.language.selectedLanguage)));
        }
        if (QualityDropdown.options.Count > 0)
        {
            QualityDropdown.captionText.text = qualitiesAvailableTexts[QualityDropdown.value].getText(hellSettings.language.selectedLanguage);
        }
    }

    void OnEnable()
    {
        initLocalization();
        if (uiScaleManager != null && (!uiScaleManager.inited))
        {
            uiScaleManager.init();
        }
        if (headerRect != null)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)headerRect);
            LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)headerRect);
        }

        // resolutionChange indexes this cached array, and LoadSettings runs applyAllSettings only
        // once it is non-empty.
        resolutions = Screen.resolutions;

        // A fresh record must exist before the control updates below fire handlers that write into
        // it.
        currentSettings = new GameSettingsSaveLoad();
        //Listening to changes in settings

        LanguageDropdown.onValueChanged.AddListener((int a) => {
            onLanguageChange();
        });
        ResolutionDropdown.onValueChanged.AddListener((int a) => {
            resolutionChange();
        });
        QualityDropdown.onValueChanged.AddListener((int a) => {
            qualityChanged();
        });
        uiScaleSlider.onValueChanged.AddListener((float a) => {
            onUiScaleChange();
        });
        vSyncToggle.onValueChanged.AddListener((bool a) => { onVSyncToggle(); });
        AudioVolumeSlider.onValueChanged.AddListener((float a) => {
            audioSliderChange();
        });
        MusicVolumeSlider.onValueChanged.AddListener((float a) => {
            musicSliderChanged();
        });
        SoundsVolumeSlider.onValueChanged.AddListener((float a) => {
            soundsSliderChanged();
        });
        DialoguesVolumeSlider.onValueChanged.AddListener((float a) => {
            dialoguesSliderChanged();
        });
        TorturesVolumeSlider.onValueChanged.AddListener((float a) => {
            torturesSliderChanged();
        });


        FullscreenToggle.onValueChanged.AddListener((bool a) =>
        {
            fullscreenToggled();
        });
        censoredToggle.onValueChanged.AddListener((bool a) =>
        {
            censoredToggled();
        });

        censoredBloodToggle.onValueChanged.AddListener((bool a) =>
        {
            censoredBloodToggled();
        });

        // Only modes of at least 1280x720 are listed. resolutionChange maps an option back by its
        // offset from the end of resolutions, so this relies on every skipped mode being at the
        // start of the array.
        ResolutionDropdown.ClearOptions();
        foreach (Resolution resolution in resolutions)
        {
            if (resolution.width >= 1280 && resolution.height >= 720)
            {
                ResolutionDropdown.options.Add(new Dropdown.OptionData(resolution.ToString()));
            }
        }


        loadLanguages();
        loadQualities();
        
        // A save file normally wins, but a defaults asset with forceLoad set overrides it; without
        // a file the defaults are used.
        if (System.IO.File.Exists(Application.persistentDataPath + "/gameSettings.json"))
        {
            if (defaultSettings == null || (!defaultSettings.forceLoad))
            {
                LoadSettings();
                updateSettings(currentSettings);
            }
            else
            {
                loadDefault(defaultSettings);
            }
        }
        else
        {
            loadDefault(defaultSettings);
        }

        
        // updateSettings fires a handler only for values that actually changed, so every handler
        // is replayed here to push all values into the engine and audio.
        applyAllSettings();;
    }
    /// <summary>
    /// Runs after OnEnable on first activation and loads and applies the settings again. It also
    /// subscribes to the save prompt's hide event, which OnDestroy removes.
    /// </summary>
    void Start()
    {
        if (headerRect != null)
        {
            // Two passes are made; nested layout groups can need a second pass to use sizes
            // computed in the first.
            LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)headerRect);
            LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)headerRect);
        }
        if(controlsHeaderRect != null)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)controlsHeaderRect);
            LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)controlsHeaderRect);
        }
        LoadSettings();

        applyAllSettings();
        yesOrNoSaveSettings.onYesOrNoSaveSettingsHide += handleYesOrNoSaveSettingsHide;
    }

    void OnDestroy()
    {
        yesOrNoSaveSettings.onYesOrNoSaveSettingsHide -= handleYesOrNoSaveSettingsHide;
    }

    /// <summary>
    /// Turns back on the blockers that ShowOrNotWannaSaveChangedSettingsPanel switched off while
    /// the prompt was shown.
    /// </summary>
    void handleYesOrNoSaveSettingsHide()
    {
        if (blockerImage != null)
        {
            blockerImage.enabled = true;
        }
        if (blockerRenderer != null)
        {
            blockerRenderer.enabled = true;
        }
    }

    void resolutionChange()
    {
        if (ResolutionDropdown.value > resolutions.Length)
        {
            return;
        }

        // Options are counted back from the end of the array. Example: 10 modes with 7 listed, so
        // option 0 maps to index 10 - 7 + 0 = 3.
        Resolution current = resolutions[resolutions.Length-ResolutionDropdown.options.Count+ResolutionDropdown.value];
        tmp = current;
        // Stores the dropdown position, not the index into Screen.resolutions.
        currentSettings.resolutionIndex = ResolutionDropdown.value;
        // Keeps the current fullscreen mode.
        Screen.SetResolution(current.width, current.height, Screen.fullScreen);
        resolutionChangedScale(current.width);
    }

    /// <summary>
    /// Resets the live record to the asset's values and pushes them into the controls, whose
    /// listeners apply the values that change.
    /// </summary>
    public void loadDefault(GameSettings defaultSettings)
    {
        if (currentSettings == null)
        {
            currentSettings = new GameSettingsSaveLoad();
        }
        currentSettings.setDefault(defaultSettings);
        updateSettings(currentSettings);
    }

    void qualityChanged()
    {
        // The dropdown index is used directly as the texture mip limit: 0 keeps full-size
        // textures, and each later option halves their size once more.
        QualitySettings.masterTextureLimit = currentSettings.qualityIndex = QualityDropdown.value;
    }

    /// <summary>
    /// Converts a linear slider value to decibels: 1 gives 0 dB, 0.5 about -6 dB and 0.1 gives -20
    /// dB. 0 gives negative infinity, which the callers' clamp at -999 turns into a finite value.
    /// </summary>
    public float getValueFromSlider(float value)
    {
        return Mathf.Log10(value) * 20;
    }

    void audioSliderChange()
    {
         // The offset is added in decibels, then the result is capped at 0 dB so this bus is never
         // boosted.
         float value = Mathf.Clamp((getValueFromSlider(AudioVolumeSlider.value) + volumeToAddGlobalWithoutDialogues),-999, 0);

        // The raw slider value is saved rather than the decibels, so a reload sends it through the
        // same conversion.
        currentSettings.audioVolume = AudioVolumeSlider.value;
        audioSettings.setMainVolume(value);
    }

    /// <summary>
    /// Decibel offset added to every bus except dialogues.
    /// </summary>
    [SerializeField] float volumeToAddGlobalWithoutDialogues = 0f;

    /// <summary>
    /// Decibel offset used for dialogues only.
    /// </summary>
    [SerializeField] float volumeToAddDialogues = 0f;
    void musicSliderChanged()
    {
        float value = Mathf.Clamp((getValueFromSlider(MusicVolumeSlider.value) + volumeToAddGlobalWithoutDialogues), -999, 0);
        currentSettings.musicVolume = MusicVolumeSlider.value;
        audioSettings.setMusicVolume(value);
    }

    void torturesSliderChanged()
    {
        float value = Mathf.Clamp((getValueFromSlider(TorturesVolumeSlider.value) + volumeToAddGlobalWithoutDialogues), -999, 0);
        currentSettings.torturesVolume = TorturesVolumeSlider.value;
        audioSettings.setTorturesVolume(value);
    }

    void soundsSliderChanged()
    {
        float value = Mathf.Clamp((getValueFromSlider(SoundsVolumeSlider.value) + volumeToAddGlobalWithoutDialogues), -999, 0);
        currentSettings.soundsVolume = SoundsVolumeSlider.value;
        audioSettings.setSFXVolume(value);
    }

    void dialoguesSliderChanged()
    {
        // Unlike the other buses, which are capped at 0 dB, dialogues may reach +20 dB after the
        // offset.
        float value = Mathf.Clamp((getValueFromSlider(DialoguesVolumeSlider.value) + volumeToAddDialogues), -999, 20);
        currentSettings.dialoguesVolume = DialoguesVolumeSlider.value;
        audioSettings.setDialoguesVolume(value);
    }

    void fullscreenToggled()
    {
        Screen.fullScreen = currentSettings.fullScreen = FullscreenToggle.isOn;
    }
    void censoredToggled()
    {
        // The assignment stores the toggle state and passes that same value on.
        hellSettings.setIsCensored( currentSettings.censored = censoredToggle.isOn);
    }
    void censoredBloodToggled()
    {
        // The blood toggle is inverted: on means blood is shown, so the record stores its negation
        // and updateSettings negates it back.
        hellSettings.setIsBloodCensored(currentSettings.isBloodCensored = !censoredBloodToggle.isOn);
    }

    void loadLanguages()
    {
    }

    /// <summary>
    /// The dropdown index serves as both languageIndex and the GameSettings.languages value, so the
    /// options must stay in enum order. The enum name is also given to the UI localization manager
    /// as its language.
    /// </summary>
    void onLanguageChange()
    {
        hellSettings.language.selectedLanguage = currentSettings.languageIndex = LanguageDropdown.value;

        currentSettings.language = (GameSettings.languages)LanguageDropdown.value;

        // This also fires loadQualities through the listener added in initLocalization.
        localizationEvent.callEvent();
        if (headerRect != null)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)headerRect);
        }
        UILocalizationManager.instance.currentLanguage = ((GameSettings.languages)LanguageDropdown.value).ToString();
    }

    void onUiScaleChange()
    {
        hellSettings.currentUIScale = currentSettings.uiScale = uiScaleSlider.value;
        onChangeOfTheUISize?.Invoke(uiScaleSlider.value);

        if (uiScaleManager != null)
        {
            uiScaleManager.updateScale(uiScaleSlider.value);
            uiScaleManager.updateScale(uiScaleSlider.value);
            uiScaleManager.updateScale(uiScaleSlider.value);
            uiScaleManager.updateScale(uiScaleSlider.value);
            // A positive scale marks the UI as shown again; a value of zero leaves uiHidden as it
            // is.
            if (uiScaleSlider.value > 0)
            {
                uiScaleManager.uiHidden = false;
            }
        }


    }

    void onVSyncToggle()
    { 
        // vSyncCount 1 waits for every vertical blank, and 0 turns the wait off.
        if (vSyncToggle.isOn)
        {
            QualitySettings.vSyncCount = 1;
        }
        else
        {
            QualitySettings.vSyncCount = 0;
        }
        currentSettings.vSync = vSyncToggle.isOn;
    }

    void onTutorialToggled()
    {
    }

    /// <summary>
    /// Writes the record into the controls. Each control whose value actually changes fires its
    /// listener, which applies the setting and copies it back into currentSettings.
    /// </summary>
    public void updateSettings(GameSettingsSaveLoad settings)
    {
        ResolutionDropdown.value = settings.resolutionIndex;
        QualityDropdown.value = settings.qualityIndex;
        FullscreenToggle.isOn = settings.fullScreen;
        censoredToggle.isOn = settings.censored;
        censoredBloodToggle.isOn = !settings.isBloodCensored;

        AudioVolumeSlider.value = settings.audioVolume;
        MusicVolumeSlider.value = settings.musicVolume;
        DialoguesVolumeSlider.value = settings.dialoguesVolume;
        SoundsVolumeSlider.value = settings.soundsVolume;
        TorturesVolumeSlider.value = settings.torturesVolume;

        LanguageDropdown.value = (int)settings.language;

        uiScaleSlider.value = settings.uiScale;

        vSyncToggle.isOn = settings.vSync;
    }
    /// <summary>
    /// With no file and a defaults asset, the defaults are loaded and the final apply step is
    /// skipped. Otherwise the file is parsed, and any read or parse failure falls back to
    /// loadDefault.
    /// </summary>
    public void LoadSettings()
    {
        if (!System.IO.File.Exists(Application.persistentDataPath + "/gameSettings.json") &&
            defaultSettings != null )
        {
            loadDefault(defaultSettings);
            return;
        }
        else
        {
            try
            {
                var onLoadSettings = JsonUtility.FromJson<GameSettingsSaveLoad>(System.IO.File.ReadAllText(Application.persistentDataPath + "/gameSettings.json"));
                // The parsed object becomes the live record itself, so the handlers fired by
                // updateSettings write into it.
                currentSettings = onLoadSettings;
                // Must run before updateSettings, so a language dropdown that cannot be used is
                // moved to English rather than the saved language.
                autoSetEnglishIfDropdownNotInteractable();
                updateSettings(onLoadSettings);
            }
            catch (Exception e)
            {
                loadDefault(defaultSettings);
            }
            
        }
        // Applied only after OnEnable has cached the resolution list, because resolutionChange
        // indexes it.
        if (resolutions!=null && resolutions.Length != 0)
        {
            applyAllSettings();
        }
    }

    private void autoSetEnglishIfDropdownNotInteractable()
    {
        // Changes only the record; updateSettings then moves the dropdown to match.
        if (!LanguageDropdown.IsInteractable())
        {
            currentSettings.languageIndex = 1;
            currentSettings.language = GameSettings.languages.English;
        }
    }

    /// <summary>
    /// Calls every handler in a fixed order, so engine, audio and game settings match the controls
    /// even where no value changed; each handler also copies its control back into currentSettings.
    /// </summary>
    public void applyAllSettings()
    {
        qualityChanged();
        resolutionChange();
        censoredToggled();
        censoredBloodToggled();
        onLanguageChange();
        onUiScaleChange();
        fullscreenToggled();
        audioSliderChange();
        musicSliderChanged();
        soundsSliderChanged();
        dialoguesSliderChanged();
        torturesSliderChanged();
        onVSyncToggle();

        // Raises the scale event a second time, after every other setting is in place.
        onChangeOfTheUISize?.Invoke(uiScaleSlider.value);
    }
    /// <summary>
    /// Without a file, the current values are compared with the defaults.
    /// </summary>
    public bool CheckIfSettingsWereChanged()
    {
        // With a readable file, the record is compared with the saved values. A parse failure
        // resets to the defaults and reports no change.
        if (System.IO.File.Exists(Application.persistentDataPath + "/gameSettings.json"))
        {
            try
            {
              var onLoadSettings = JsonUtility.FromJson<GameSettingsSaveLoad>(System.IO.File.ReadAllText(Application.persistentDataPath + "/gameSettings.json"));
              return !GameSettingsSaveLoad.CheckIfEqual(onLoadSettings, currentSettings);
            }
            catch(Exception e)
            {
                loadDefault(defaultSettings);
            }
        }
        else if (defaultSettings != null)
        {
            var defaults = new GameSettingsSaveLoad();
            defaults.setDefault(defaultSettings);
            return !GameSettingsSaveLoad.CheckIfEqual(defaults, currentSettings);
        }
        return false;
    }

    /// <summary>
    /// If anything differs from the saved state, the yes/no save prompt opens and both blockers are
    /// hidden until the prompt's hide event turns them back on. Otherwise the panel closes at once
    /// with the not-clicked button colour.
    /// </summary>
    public void ShowOrNotWannaSaveChangedSettingsPanel(ButtonState button)
    {
        if (CheckIfSettingsWereChanged())
        {
            yesOrNoSaveSettings.Show();
            if (blockerImage != null)
            {
                blockerImage.enabled = false;
            }
            if (blockerRenderer != null)
            {
                blockerRenderer.enabled = false;
            }
        }
        else {

            HideWithButtonDisabledColor(button);
        }
    }

    /// <summary>
    /// Same flow without a button; an unchanged state closes through Hide, which also reloads the
    /// settings.
    /// </summary>
    public void ShowOrNotWannaSaveChangedSettingsPanel()
    {
        if (CheckIfSettingsWereChanged())
        {
            yesOrNoSaveSettings.Show();
            if (blockerImage != null)
            {
                blockerImage.enabled = false;
            }
            if (blockerRenderer != null)
            {
                blockerRenderer.enabled = false;
            }
        }
        else
        {
            Hide();
        }
    }
    /// <summary>
    /// Overwrites the file with the live record; write errors are not caught here and reach the
    /// caller.
    /// </summary>
    public void SaveSettings()
    {
        string json = JsonUtility.ToJson(currentSettings);
        System.IO.File.WriteAllText(Application.persistentDataPath + "/gameSettings.json", json);
    }

    public void SaveAndExit()
    {
        // Saving must come first, because Hide reloads from the file and the saved values are the
        // ones it restores.
        SaveSettings();
        Hide();
    }

    public void SaveAndExit(ButtonState button)
    {
        SaveSettings();
        Hide(button);
    }

    public void SaveAndExitWithColor(ButtonState button)
    {
        SaveSettings();
        HideWithButtonDisabledColor(button);
    }
    public void setScrollbarSize(float value)
    {

    }
}
