/*
 * Runs the main menu. Each menu button toggles one panel, and opening a panel first calls
 * disableAll, which closes the others and sets their buttons to the not-clicked colour; credits is
 * the exception and opens on top without closing anything. The Resume and Continue buttons depend
 * on the compatible saves a NewSaveValidator finds. That check runs in Update whenever the static
 * ForcedUpdateContinueButton flag is set, which Awake and LoadMenuControl.removeSaveClicked do.
 * Starting or resuming a game writes LoadGame and LoadGameName to PlayerPrefs, clears every
 * listener on the language event and loads the LoadMenu scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZalvaTor;
using ZalvaTor.HellArchitect.Map;

public class MainMenuController : MonoBehaviour {
    [SerializeField] private List<MapDataInfo> architectModeMaps = new List<MapDataInfo>();
    
    /// <summary>
    /// Exposes the serialized list itself, so callers can change its contents.
    /// </summary>
    public List<MapDataInfo> ArchitectModeMaps {
        get { return this.architectModeMaps; }
    }
    [Header("Buttons")] public HellSettings hellSettings;
    public Toggle toggle;
    public ButtonState resume, newCareer, loadGame, chooseTutorial, scenarios, settings, credits, quit;
    public MenuUniversalData data;

    public LocalizationEvent languageChangedEvent;
    public GoogleSheetDocumentLocalization docLoc;
    public HellSettings gameSettings;
    public List<ObjectLocalizedText> menuButtonTexts, creditsTexts;

    public DifficultyPopup difficultyPopup;
    public YesOrNoDeleteSavePanel yesNoDeleteSavePanel;
    public YesOrNoSaveSettings yesOrNoSaveSettings;

    [Header("Controllers")] public NewCareerPanel careerPanel;
    public LoadMenuControl loadPanel;
    public TutorialsPanel tutorialsPanel;
    public ScenariosMenuControl scenariosPanel;
    public GameSettingsPanel settingsPanel;
    public CreditsMenuControl creditsPanel;
    public MusicPlayer musicPlayer;
    public SelectGameModePopup selectGameModePopup;
    public ArchitectModePopup architectModePopup;

    public YesOrNoDeleteSavePanel yesOrNoDelete;
    public SandboxRandomMapLoader sandboxRandomMapLoader;
    
    [SerializeField] private Button _continueButton;

    /// <summary>
    /// Validator and result list used only by UpdateContinueButton; _validSavesData is replaced by
    /// the validator's list on each run.
    /// </summary>
    private NewSaveValidator _saveValidator = new NewSaveValidator();
    private List<SaveInfoData> _validSavesData = new List<SaveInfoData>();

    /// <summary>
    /// Menu texts, credits texts and both popups register with the same event, document and
    /// settings, so a language change reaches all of them.
    /// </summary>
    private void initLocalization() {
        foreach (var item in this.menuButtonTexts) {
            item.registerEventStandalone(this.languageChangedEvent, this.docLoc, this.gameSettings);
        }

        foreach (var item in this.creditsTexts) {
            item.registerEventStandalone(this.languageChangedEvent, this.docLoc, this.gameSettings);
        }

        this.difficultyPopup.RegistrerTranstaltion(this.languageChangedEvent, this.docLoc, this.gameSettings);
        this.yesOrNoDelete.RegistrerTranstaltion(this.languageChangedEvent, this.docLoc, this.gameSettings);
    }

    /// <summary>
    /// Resets every menu button except resume to the not-clicked colour and closes every panel and
    /// popup. The toggle handlers other than credits call this before opening their own panel, so
    /// only one panel is open at a time.
    /// </summary>
    public void disableAll() {
        this.newCareer.setOffSprite(this.data.menuButtonNotClickedFontColor);
        loadGame.setOffSprite(this.data.menuButtonNotClickedFontColor);
        scenarios.setOffSprite(this.data.menuButtonNotClickedFontColor);
        settings.setOffSprite(this.data.menuButtonNotClickedFontColor);
        credits.setOffSprite(this.data.menuButtonNotClickedFontColor);
        quit.setOffSprite(this.data.menuButtonNotClickedFontColor);
        this.chooseTutorial.setOffSprite(this.data.menuButtonNotClickedFontColor);

        this.careerPanel.gameObject.SetActive(false);
        this.loadPanel.gameObject.SetActive(false);
        this.scenariosPanel.gameObject.SetActive(false);
        tutorialsPanel.ClosePanel();
        difficultyPopup.Hide();
        settingsPanel.Hide();
        creditsPanel.Hide();
    }

    void Awake() {
        // instance points at the most recently awakened controller. The tutorial toggle is set to
        // mirror showTutorial, and the flag is raised so the first Update validates saves.
        instance = this;
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.Confined;
        musicPlayer.init();

        this.disableAll();
        this.credits.setOffSprite();

        if (hellSettings.showTutorial) {
            toggle.isOn = true;
        } else {
            toggle.isOn = false;
        }

        this.initLocalization();
        ForcedUpdateContinueButton = true;
        ScreenInvertProcessor.UseInvert = false;
    }

    /// <summary>
    /// Only checks that the CurrentLastSave key exists; unlike UpdateContinueButton it does not
    /// validate any save files.
    /// </summary>
    public void updateResumeGame() {
        if (PlayerPrefs.HasKey("CurrentLastSave")) {
            this.resume.setOnSprite(this.data.menuButtonNotClickedFontColor);
        } else {
            this.resume.setOffSprite(this.data.menuButtonNotClickedFontColor);
        }
    }

    /// <summary>
    /// Flips showTutorial and keeps the toggle in step, whatever the toggle's current isOn value
    /// is.
    /// </summary>
    public void clickedToggle() {
        if (this.hellSettings.showTutorial) {
            this.toggle.isOn = false;
            this.hellSettings.showTutorial = false;
        } else {
            this.toggle.isOn = true;
            this.hellSettings.showTutorial = true;
        }
    }

    public void resumeClicked() {
        // Does nothing unless the resume button is on. A fresh validator is used, and the newest
        // compatible save is picked by its date string.
        if (this.resume.isOn()) {
            var validator = new NewSaveValidator();
            validator.startValidate();
            var validSaveData = validator.data.compatibleSaves;

            if (validSaveData is not {Count: > 0}) {
                return;
            }
            
            var timeStampsSaves = new List<KeyValuePair<DateTime, SaveInfoData>>();
            
            for (int i = 0; i < validSaveData.Count; i++) {
                try {
                    // Dates must match HH:mm:ss dd/MM/yyyy under the current culture, since the
                    // provider is null. A save whose date fails to parse is logged and left out,
                    // and if none parse, resume does nothing.
                    var date = DateTime.ParseExact(validSaveData[i].date, "HH:mm:ss dd/MM/yyyy", null);
                    KeyValuePair<DateTime, SaveInfoData> timeStamp =
                        new KeyValuePair<DateTime, SaveInfoData>(date, validSaveData[i]);
                    timeStampsSaves.Add(timeStamp);
                }
                catch (Exception) {
                    Debug.Log("Parsowanie sejwa nieudane");
                }
            }

            // Descending order puts the newest first. OrderByDescending is stable, so among equal
            // timestamps the save listed earlier in compatibleSaves wins.
            var sortTimeStampsSaves = timeStampsSaves.OrderByDescending(x => x.Key).ToArray();
            if (sortTimeStampsSaves.Length == 0) {
                return;
            }
            var newest = sortTimeStampsSaves[0];    
            
            // The chosen save is stored in the validator and its name in LoadGameName before the
            // scene switch. Listeners on languageChanged are dropped so this scene's texts are not
            // called after the switch.
            validator.setSaveInfoData(newest.Value);
            PlayerPrefs.SetInt("LoadGame", 1);
            PlayerPrefs.SetString("LoadGameName", (newest.Value.name));

            this.languageChangedEvent.languageChanged.RemoveAllListeners();
            SceneManager.LoadScene("LoadMenu");
        }
    }

    /// <summary>
    /// Clicking the button of an open panel closes it. Otherwise everything is closed first, and
    /// then this panel is opened and reset by onActive; loadGameClicked, chooseTutorialClicked,
    /// scenariosClicked and settingsClicked follow the same pattern.
    /// </summary>
    public void newCareerClicked() {
        if (this.newCareer.isOn()) {
            this.newCareer.setOffSprite(this.data.menuButtonNotClickedFontColor);
            this.careerPanel.gameObject.SetActive(false);
        } else {
            this.disableAll();
            this.newCareer.setOnSprite(this.data.menuButtonClickedFontColor);
            this.careerPanel.gameObject.SetActive(true);
            this.careerPanel.onActive();
        }
    }

    /// <summary>
    /// These entry points reuse the toggle handlers, so calling one while its panel is already open
    /// closes that panel.
    /// </summary>
    public void newGameTutorial() {
        this.chooseTutorialClicked();
    }

    public void newGameScenario() {
        this.scenariosClicked();
    }

    public void newGameArchitect() {
        architectModePopup.Open();
    }
    
    public void startNewGame() {
        selectGameModePopup.Open();
    }

    /// <summary>
    /// Closes every panel before reopening the game mode popup.
    /// </summary>
    public void BackToSelectMode() {
        this.disableAll();
        selectGameModePopup.Open();
    }

    public void loadGameClicked() {
        if (this.loadGame.isOn()) {
            this.loadGame.setOffSprite(this.data.menuButtonNotClickedFontColor);
            loadPanel.gameObject.SetActive(false);
        } else {
            this.disableAll();
            this.loadGame.setOnSprite(this.data.menuButtonClickedFontColor);
            loadPanel.gameObject.SetActive(true);
            loadPanel.onActive();
        }
    }

    public void chooseTutorialClicked() {
        if (this.chooseTutorial.isOn()) {
            this.chooseTutorial.setOffSprite(this.data.menuButtonNotClickedFontColor);
            tutorialsPanel.gameObject.SetActive(false);
        } else {
            this.disableAll();
            this.chooseTutorial.setOnSprite(this.data.menuButtonClickedFontColor);
            tutorialsPanel.gameObject.SetActive(true);
        }
    }

    public void scenariosClicked() {
        // A disabled scenarios button ignores clicks entirely, whether its panel is open or not.
        if (this.scenarios.disabled) {
            return;
        }
        if (this.scenarios.isOn()) {
            this.scenarios.setOffSprite(this.data.menuButtonNotClickedFontColor);
            this.scenariosPanel.gameObject.SetActive(false);
        } else {
            this.disableAll();
            this.scenarios.setOnSprite(this.data.menuButtonClickedFontColor);
            this.scenariosPanel.gameObject.SetActive(true);
            this.scenariosPanel.onActive();
        }
    }

    public void settingsClicked() {
        if (this.settings.isOn()) {
            settings.setOffSprite(this.data.menuButtonNotClickedFontColor);
            settingsPanel.Hide();
        } else {
            this.disableAll();
            settings.setOnSprite(this.data.menuButtonClickedFontColor);
            settingsPanel.Show();
        }
    }

    /// <summary>
    /// Unlike the other handlers, credits never calls disableAll, so it opens over whatever panel
    /// is already shown.
    /// </summary>
    public void creditsClicked() {
        if (this.credits.isOn()) {
            this.credits.setOffSprite(this.data.menuButtonNotClickedFontColor);
            this.creditsPanel.Hide();
        } else {
            this.credits.setOnSprite(this.data.menuButtonClickedFontColor);
            this.creditsPanel.Show();
        }
    }

    public void quitClicked() {
        Application.Quit();
    }

    void Update() {
        if (Keyboard.current.escapeKey.wasPressedThisFrame) {
            if (!yesNoDeleteSavePanel.IsActiveSelf() || !yesOrNoSaveSettings.IsActiveSelf()) {
                // When the open settings panel has unsaved changes, Escape hides its blockers and
                // asks for confirmation instead of closing. If there are changes but the panel is
                // not active, nothing happens; with no changes, everything closes.
                if (settingsPanel.CheckIfSettingsWereChanged()) {
                    if (settingsPanel.panel.activeSelf) {
                        if (this.settingsPanel.blockerImage != null) {
                            this.settingsPanel.blockerImage.enabled = false;
                        }

                        if (this.settingsPanel.blockerRenderer != null) {
                            this.settingsPanel.blockerRenderer.enabled = false;
                        }

                        yesOrNoSaveSettings.Show();
                    }
                }
                else {
                    this.disableAll();
                }
            }
        }
        // The flag is consumed here, so each request triggers one validation on the next frame
        // that sees it.
        if (ForcedUpdateContinueButton) {
            UpdateContinueButton();
            ForcedUpdateContinueButton = false;
        }
    }

    /// <summary>
    /// Runs a full validation. A null or empty list of compatible saves turns resume off and makes
    /// the continue button non-interactable; otherwise both are enabled.
    /// </summary>
    private void UpdateContinueButton() {
        _saveValidator.startValidate();
        _validSavesData.Clear();
        _validSavesData = _saveValidator.data.compatibleSaves;
        if ((_validSavesData == null) || (_validSavesData.Count == 0)) {
            resume.setOffSprite(this.data.menuButtonNotClickedFontColor);
            _continueButton.interactable = false;
        } else {
            resume.setOnSprite(this.data.menuButtonNotClickedFontColor);
            _continueButton.interactable = true;
        } 
    }

    /// <summary>
    /// Turns the button off but paints it with the clicked font colour, while the next method uses
    /// the not-clicked colour.
    /// </summary>
    public void setOffSpriteWithDefaultFont(ButtonState button) {
        button.setOffSprite(this.data.menuButtonClickedFontColor);
    }

    public void setOffSpriteWithDisabledFont(ButtonState button) {
        button.setOffSprite(this.data.menuButtonNotClickedFontColor);
    }

    /// <summary>
    /// Set by Awake and LoadMenuControl.removeSaveClicked and cleared by Update after the refresh;
    /// being static, it lets code with no reference to the menu request a refresh.
    /// </summary>
    public static bool ForcedUpdateContinueButton;

    /// <summary>
    /// Assigned in Awake; holds the most recently awakened controller.
    /// </summary>
    public static MainMenuController instance;
}
