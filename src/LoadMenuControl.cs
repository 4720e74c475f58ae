/*
 * Drives the save-slot list of a load menu. Each slot element is filled either from per-slot
 * PlayerPrefs keys or from the compatible saves a NewSaveValidator finds, and the settings'
 * loadSavesFromPrefs flag picks which. onActive fills the slots. elementClicked loads the chosen
 * save by switching to the LoadMenu scene. removeSaveClicked deletes a save file and its
 * screenshot and empties the slot. Both paths share the CurrentLastSave PlayerPrefs key, which is
 * cleared when the save it names is removed.
 */
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZalvaTor;

public class LoadMenuControl : BaseComponentCacheBehaviour {
    public NewSaveValidator saveValidator = new NewSaveValidator();

    public LoadGameElement[] elements;
    public Sprite loadActive, loadDeactive;
    public SpriteRenderer blockerSprite;
    public Scrollbar scroll;

    public LocalizationEvent languageChangedEvent;
    public GoogleSheetDocumentLocalization docLoc;
    public HellSettings gameSettings;
    public List<ObjectLocalizedText> loadMenuTexts;
    public RectTransform headerContainer;

    /// <summary>
    /// Version string that the Update all saves context-menu command hands to the validator.
    /// </summary>
    [SerializeField] private string newVersion;

    [ContextMenu("Update all saves")]
    public void updateAllSavesToCurrent() {
        this.saveValidator.updateAllSavesToCurrentVersion(this.newVersion);
    }

    private void initLocalization() {
        foreach (var item in this.loadMenuTexts) {
            item.registerEventStandalone(this.languageChangedEvent, this.docLoc, this.gameSettings);
        }

        foreach (var item in this.elements) {
            item.initLocalization(this.languageChangedEvent, this.docLoc, this.gameSettings);
        }
    }

    protected virtual void Awake() {
        this.initLocalization();
        LayoutRebuilder.ForceRebuildLayoutImmediate(this.headerContainer);
    }

    void OnEnable() {
        // The scrollbar handle size is forced to zero here, in Start and again every frame in
        // Update, so any size a layout or scroll component sets in between is overwritten.
        this.scroll.size = 0f;
        LayoutRebuilder.ForceRebuildLayoutImmediate(this.headerContainer);
        if (this.blockerSprite != null) {
            this.blockerSprite.enabled = true;
        }

        // A second header rebuild runs 0.04 seconds after the immediate one above;
        // tryRebuildHeader returns early if headerContainer is null by then.
        this.Invoke("tryRebuildHeader", .04f);
    }

    private void tryRebuildHeader() {
        if (this.headerContainer == null) {
            return;
        }

        LayoutRebuilder.ForceRebuildLayoutImmediate(this.headerContainer);
    }

    void Start() {
        this.scroll.size = 0f;
    }

    private void Update() {
        this.scroll.size = 0f;
    }

    /// <summary>
    /// A slot counts as loadable only if its element exists and is flagged used; index must lie
    /// within elements or the array access throws.
    /// </summary>
    public bool checkIfElementToLoadExists(int index) {
        var element = this.elements[index];
        if (element == null) {
            return false;
        }
        return element.isUsed;
    }

    public void elementClicked(int id) {
        var element = this.elements[id];
        // In PlayerPrefs mode the validator's saveDataToLoad is cleared and written to JSON before
        // any load. Clicking an empty slot does nothing beyond this reset.
        if (this.gameSettings.loadSavesFromPrefs) {
            this.saveValidator.data.saveDataToLoad = null;
            this.saveValidator.saveDataToJSON();
        }
        
        if (element.isUsed == true) {
            if (this.gameSettings.loadSavesFromPrefs) {
                this.loadGame(element.nameSave.text);
            } else {
                this.newLoadGame(element.saveData);
            }
        }
    }

    public void removeSaveClicked(int id) {
        if (this.gameSettings.loadSavesFromPrefs) {
            this.removeSaveClickedOld(id);
        } else {
            this.removeSaveClickedNew(id);
        }

        // Makes MainMenuController re-run validation and refresh its continue button on its next
        // Update.
        MainMenuController.ForcedUpdateContinueButton = true;
    }

    public void removeSaveClickedOld(int id) {
        var elem = this.elements[id];
        // Old layout: slot id maps to the PlayerPrefs keys Save{id}, IsUsed{id} and Version{id},
        // and the file lives at persistentDataPath/{name}.save, e.g. Save2 holding Hell gives
        // Hell.save.
        var filed = PlayerPrefs.GetString("Save" + id);
        var path = Application.persistentDataPath + "/" + filed + ".save";
        var lastSaveName = PlayerPrefs.GetString("CurrentLastSave");
        elements[id].setAsEmpty(loadDeactive);
        PlayerPrefs.SetInt("IsUsed" + id, 0);
        PlayerPrefs.SetString("Version" + id, "");
        // CurrentLastSave is removed when it names this save, so resume does not point at a
        // deleted file.
        if (lastSaveName == filed) {
            PlayerPrefs.DeleteKey("CurrentLastSave");
        }

        File.Delete(path);
        Screenshoter.DeleteImageFromSave(elem.saveData.id + "_" + elem.saveData.name);
    }

    public void removeSaveClickedNew(int id) {
        var elem = this.elements[id];
        // The save's info is captured first, and its name and path are read from this reference
        // after the validator drops the slot's entry and reloads from JSON.
        var infodatadel = elem.saveData;
        elements[id].setAsEmpty(loadDeactive);
        this.saveValidator.removeInfoData(id);
        this.saveValidator.updateFromJSON();
        var filed = infodatadel.name;
        var path = infodatadel.path;

        var lastSaveName = PlayerPrefs.GetString("CurrentLastSave");
        if (lastSaveName == filed) {
            PlayerPrefs.DeleteKey("CurrentLastSave");
        }

        File.Delete(path);
        Screenshoter.DeleteImageFromSave(elem.saveData.id + "_" + elem.saveData.name);
    }

    public void newloadSavedGames() {
        // Every slot is emptied before validation, so slots without a compatible save stay empty.
        // Each compatible save then lands in the element at its slotUsed index, which must be
        // inside elements.
        for (int i = 0; i < this.elements.Length; i++) {
            this.elements[i].setAsEmpty(this.loadDeactive);
        }

        saveValidator.startValidate();
        var validSaveData = saveValidator.data.compatibleSaves;

        for (int i = 0; i < validSaveData.Count; i++) {
            var data = validSaveData[i];
            var id = validSaveData[i].slotUsed;


            // Screenshots are keyed by id and name, e.g. id 3 with name Hell loads 3_Hell.
            elements[id].setData(data, Screenshoter.LoadImageForSave(data.id + "_" + data.name));
            elements[id].setAsUsed(this.loadActive);
        }
    }

    public void onActive() {
        if (gameSettings.loadSavesFromPrefs) {
            this.loadSavesWithPrefs();
        } else {
            this.newloadSavedGames();
        }
    }

    void loadSavesWithPrefs() {
        var filed = "";
        var playTime = 0.0f;
        var dateTime = "";
        for (int i = 0; i < this.elements.Length; i++) {
            // A slot is shown as used only when IsUsed{i} exists and equals 1. Its screenshot key
            // is the slot index plus the name, e.g. slot 0 with Save0 = Hell loads 0_Hell.
            if (PlayerPrefs.HasKey("IsUsed" + i) && PlayerPrefs.GetInt("IsUsed" + i) == 1) {
                filed = PlayerPrefs.GetString("Save" + i);
                playTime = PlayerPrefs.GetFloat("SavePlayTime" + i);
                dateTime = PlayerPrefs.GetString("SaveDate" + i);

                elements[i].setAsUsed(this.loadActive);

                elements[i].setData(filed, playTime, dateTime, Screenshoter.LoadImageForSave(i + "_" + filed));
            } else {
                elements[i].setAsEmpty(this.loadDeactive);
            }
        }
    }

    public void loadGame(string name_) {
        // LoadGame 1 marks a load, whereas NewCareerPanel sets 0 before loading the same LoadMenu
        // scene. All listeners on the settings' language event are removed before the switch, so
        // objects of this scene are no longer called from it.
        PlayerPrefs.SetInt("LoadGame", 1);
        PlayerPrefs.SetString("LoadGameName", name_);
        PlayerPrefs.SetString("CurrentLastSave", name_);

        this.gameSettings.language.languageChangedEvent.languageChanged.RemoveAllListeners();
        SceneManager.LoadScene("LoadMenu");
    }

    public void newLoadGame(SaveInfoData dataInfo) {
        PlayerPrefs.SetInt("LoadGame", 1);
        this.gameSettings.language.languageChangedEvent.languageChanged.RemoveAllListeners();
        // The chosen save is handed to the validator; LoadGameName is not written on this path.
        this.saveValidator.setSaveInfoData(dataInfo);
        SceneManager.LoadScene("LoadMenu");
    }

    public void hideSelf() {
        this.SetActive(false);
        // Turns off the blocker that OnEnable turns on.
        if (this.blockerSprite != null) {
            this.blockerSprite.enabled = false;
        }
    }
}
