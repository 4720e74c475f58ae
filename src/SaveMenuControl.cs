/*
 * Runs the save-slot menu. It fills the slot `elements` either from legacy PlayerPrefs keys or
 * from the compatible saves that `saveValidator` reports, and `mainSettings.loadSavesFromPrefs`
 * picks the mode for loading, saving and deleting. Clicking a slot records its index in
 * `currentID`. A used slot first asks for confirmation through `yesNoPanel`; an empty one goes
 * straight to `inputPanel`. The name that comes back is written through `saveSystem`, and the menu
 * then redraws. Save files and their screenshots share the "id_name" naming, so a delete removes
 * both.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SaveMenuControl : BaseComponentCacheBehaviour
{
    public SaveLoadSystem saveSystem;
    public LoadGameElement[] elements;

    public NewTextFromInputPanel inputPanel;
    public YesOrNoPanel yesNoPanel;
    public YesOrNoLoadGame yesNoLoadGame;
    public YesOrNoDeleteSavePanel yesNoDeleteSavePanel;
    public Sprite saveActive;
    public Sprite saveDeactive;
    public SimpleCamera2D cameraControl;

    public RectTransform saveGameHeaderRect;
    /// <summary>
    /// Replaced in Awake by the asset loaded from Resources under the type's name, so an inspector
    /// value does not survive.
    /// </summary>
    public SavedGameVersionSO savedGameVersionSO;

    public UnityEngine.UI.Scrollbar scroll;

    public ObjectLocalizedText saveGameHeader;

    public NewSaveValidator saveValidator = new();
    /// <summary>
    /// Stays -1 until elementClicked runs, so saveGame and newSaveGame rely on a slot having been
    /// clicked first.
    /// </summary>
    private int currentID = -1;
    /// <summary>
    /// Name of the used slot last clicked, reused to prefill the input panel when an overwrite is
    /// confirmed.
    /// </summary>
    private string lastClickedSaveName;
    
    private void initLocalization()
    {
        saveGameHeader.registerEventStandalone();
        foreach (var element in elements)
        {
            element.initLocalization(GlobalDataContainer.It.mainSettings.language.languageChangedEvent, GlobalDataContainer.It.gameTexts, GlobalDataContainer.It.mainSettings);
        }
    }
    
    protected virtual void Awake()
    {
        initLocalization();
        
        UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(saveGameHeaderRect);
        
        savedGameVersionSO = Resources.Load<SavedGameVersionSO>(typeof(SavedGameVersionSO).Name);
    }


    private void OnEnable()
    {
        // The validator is run on every enable; only the legacy mode redraws here, and the JSON
        // mode redraws in onActive.
        saveValidator.startValidate();
        if (GlobalDataContainer.It.mainSettings.loadSavesFromPrefs)
        {
            loadSaveWithPrefs();
        }
        // Reset both here and every frame in Update, keeping the scrollbar handle size at zero
        // whenever the scroll view resizes it.
        scroll.size = 0;
    }

    private void Update()
    {
        scroll.size = 0;
    }

    /// <summary>
    /// Routes deletion to the legacy PlayerPrefs path or the validator/JSON path, using the same
    /// mode flag as loading.
    /// </summary>
    public void removeSaveClicked(int id)
    {
        if (GlobalDataContainer.It.mainSettings.loadSavesFromPrefs)
        {
            removeSaveClickedOld(id);
            return;
        }
        removeSaveClickedNew(id);
    }
    
    
    public void removeSaveClickedNew(int id)
    {
        // The slot's data is read before setAsEmpty is called, and its name and path are used
        // after that call.
        SaveInfoData saveData = elements[id].saveData;
        elements[id].setAsEmpty(saveDeactive);
        saveValidator.removeInfoData(id);
        // The validator's record is removed first and then re-read from JSON, so the next listing
        // no longer shows this slot.
        saveValidator.updateFromJSON();
        string saveName = saveData.name;
        string savePath = saveData.path;

        // The "last save" marker is cleared only when it names the save being deleted.
        if (PlayerPrefs.GetString("CurrentLastSave") == saveName)
        {
            PlayerPrefs.DeleteKey("CurrentLastSave");
        }
        File.Delete(savePath);
        // Screenshots are stored as "<id>_<name>.png", for example id 2 and name "Hell" give
        // "2_Hell.png".
        Screenshoter.DeleteImageFromSave(saveData.id + "_" + saveData.name);
    }
    
        public void removeSaveClickedOld(int id)
    {
        LoadGameElement element = elements[id];

        string nameOfSave = PlayerPrefs.GetString("Save" + id);
        // Legacy save files sit at persistentDataPath/<name>.save, where the name comes from the
        // "Save<id>" key.
        string deletePath = UnityEngine.Application.persistentDataPath + "/" + nameOfSave + ".save";
        string lastSaveName = PlayerPrefs.GetString("CurrentLastSave");

        elements[id].setAsEmpty(saveDeactive);
        // Marks the slot unused and resets its scenario and tutorial keys, which loadSaveWithPrefs
        // then shows as empty.
        PlayerPrefs.SetInt("IsUsed" + id, 0);
        PlayerPrefs.SetInt("GameScenarioID_" + id, -1);
        PlayerPrefs.SetInt("ShowTutorial_" + id, 0);
        if (lastSaveName == nameOfSave)
        {
            PlayerPrefs.DeleteKey("CurrentLastSave");
        }
        File.Delete(deletePath);
        Screenshoter.DeleteImageFromSave(element.saveData.id + "_" + element.saveData.name);
    }
    public void elementClicked(int id)
    {
        var element = elements[id];
        currentID = id;
        // A used slot asks for overwrite confirmation first; an empty slot opens the name input at
        // once and locks the camera.
        if (element.isUsed)
        {
            lastClickedSaveName = element.nameSaveValue;
            yesNoPanel.gameObject.SetActive(true);
            yesNoPanel.onActive();
        }
        else
        {
            inputPanel.gameObject.SetActive(true);
            inputPanel.onActive();
            if (cameraControl != null)
            {
                cameraControl.isCameraPositionLocked = true;
            }
        }
    }

    public void onActive()
    {
        inputPanel.SetActive(false);
        yesNoPanel.SetActive(false);
        // Reloads the validator's JSON before redrawing, so saves added or removed elsewhere show
        // up.
        saveValidator.updateFromJSON();
        if (GlobalDataContainer.It.mainSettings.loadSavesFromPrefs)
        {
            loadSaveWithPrefs();
        }
        else
        {
            newloadSavedGames();
        }
        // Rebuilds the header layout after the slots change.
        UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(saveGameHeaderRect);
    }

    private void loadSaveWithPrefs()
    {
        string saveName = "";
        float playtime = 0;
        string date;
        for (int i = 0; i < elements.Length; i++)
        {
            // A slot counts as used only when "IsUsed<i>" exists and equals 1; a missing key shows
            // the slot as empty.
            if (PlayerPrefs.HasKey("IsUsed" + i) && PlayerPrefs.GetInt("IsUsed" + i) == 1)
            {
                saveName = PlayerPrefs.GetString("Save" + i);
                playtime = PlayerPrefs.GetFloat("SavePlayTime" + i);
                date = PlayerPrefs.GetString("SaveDate" + i);

                elements[i].setAsUsed(saveActive);
                // Legacy screenshots use the slot index as the id, for example slot 0 named "A"
                // loads "0_A.png".
                elements[i].setData(saveName, playtime, date, Screenshoter.LoadImageForSave(i + "_" + saveName));
            }
            else
            {
                elements[i].setAsEmpty(saveDeactive);
            }
        }
    }

    public void newloadSavedGames()
    {
        // Every slot is cleared first, so slots with no compatible save stay empty.
        for (int i = 0; i < elements.Length; i++)
        {
            elements[i].setAsEmpty(saveDeactive);
        }
        
        saveValidator.startValidate();
        var compSaves = saveValidator.data.compatibleSaves;
        for(int i = 0; i < compSaves.Count; ++i)
        {
            SaveInfoData save = compSaves[i];
            // slotUsed picks the slot and must lie inside `elements`; when two saves share a slot,
            // the later one in the list wins.
            int slotIndex = compSaves[i].slotUsed;
            string saveName = compSaves[i].name;
            float playtime = compSaves[i].playtime;
            string date = compSaves[i].date;
            
            elements[slotIndex].setData(save, Screenshoter.LoadImageForSave(save.id + "_" + save.name));
            elements[slotIndex].setAsUsed(saveActive);
        }
    }

    public bool isInputPanelOn()
    {
        return inputPanel.IsActiveSelf();
    }

    public bool isYesNoPanelOn()
    {
        return yesNoPanel.IsActiveSelf();
    }

    public bool isYesNoDeleteSavePanelOn()
    {
        return yesNoDeleteSavePanel.IsActiveSelf();
    }

    public bool isYesNoLoadGamePanelOn()
    {
        return yesNoLoadGame.IsActiveSelf();
    }

    /// <summary>
    /// Legacy save: writes the slot's PlayerPrefs keys under currentID, then saves through
    /// saveSystem and redraws the menu.
    /// </summary>
    public void saveGame(string name_)
    {
        // Every "?" is stripped, because the name becomes part of file names.
        name_ = name_.Replace("?", "");
        string date = System.DateTime.Today.ToShortDateString();
        PlayerPrefs.SetString("Save" + currentID, name_);
        PlayerPrefs.SetFloat("SavePlayTime" + currentID, 1000f);
        PlayerPrefs.SetString("SaveDate" + currentID, date);
        PlayerPrefs.SetString("Version" + currentID, Application.version);
        PlayerPrefs.SetInt("IsUsed" + currentID, 1);
        PlayerPrefs.SetString("CurrentLastSave", name_);
        saveSystem.setSaveName(name_);
        saveSystem.saveGame();

        // Copies the temporary screenshot to "<currentID>_<name>.png" so that loading finds it for
        // this slot.
        Screenshoter.ChangeScreenshotName(currentID + "_" + name_);
        inputPanel.SetActive(false);
        onActive();
    }
    
    public void newSaveGame(string name_)
    {
        name_ = name_.Replace("?", "");
        SaveInfoData saveInfo = new SaveInfoData();
        // In this custom format "/" is the culture's date separator, and the time comes before the
        // date.
        string date = System.DateTime.Now.ToString("HH:mm:ss dd/MM/yyyy");
        // Playtime is truncated to whole units, so 125.9 becomes 125.
        int playtime = (int)GlobalDataContainer.It.PlayTime;
        saveInfo.gameVersion = savedGameVersionSO.CurrentVersionOfTheGame;
        saveInfo.name = name_;
        saveInfo.playtime = playtime;
        saveInfo.date = date;
        saveInfo.version = Application.version;
        // The id and the slot both use currentID, so the file name, the screenshot name and the
        // slot index match, for example "s3_Run.save" and "3_Run.png".
        saveInfo.id = currentID;
        saveInfo.slotUsed = currentID;
        saveInfo.isUsed = 1;
        saveInfo.path = Application.persistentDataPath + "/" + "s"+ currentID + "_" + name_ + ".save";
        saveInfo.pathDirectory = Application.persistentDataPath + "/" + "s"+ currentID + "_"+ name_ + ".save";
        // The save info is registered with the validator and handed to saveSystem before saveGame
        // runs.
        saveValidator.addCompatibleSave(saveInfo, "");
        saveSystem.saveInfoDataToSave = saveInfo;
        
        saveSystem.setSaveName(name_);
        saveSystem.saveGame();
        Screenshoter.ChangeScreenshotName(currentID + "_" + name_);
        // Stored after the save and the screenshot rename; onActive then redraws from the
        // validator's data.
        saveValidator.setSaveInfoData(saveInfo);
        inputPanel.SetActive(false);
        onActive();
    }

    /// <summary>
    /// Confirms an overwrite by opening the input panel prefilled with the name of the save being
    /// replaced.
    /// </summary>
    public void yesNoClicked_Yes()
    {
        yesNoPanel.SetActive(false);
        inputPanel.SetActive(true);
        inputPanel.onActive();
        inputPanel.SetInputText(lastClickedSaveName);

        if (cameraControl != null)
        {
            cameraControl.isCameraPositionLocked = true;
        }
    }

    public void yesNoClicked_No()
    {
        yesNoPanel.SetActive(false);

        if (cameraControl != null)
        {
            cameraControl.isCameraPositionLocked = false;
        }
    }

    /// <summary>
    /// Unlocks the camera before saving, then dispatches by the same mode flag used for loading.
    /// </summary>
    public void saveClicked(string name)
    {
        if (cameraControl != null)
        {
            cameraControl.isCameraPositionLocked = false;
        }
        if (GlobalDataContainer.It.mainSettings.loadSavesFromPrefs)
        {
            saveGame(name);
            return;
        }

        newSaveGame(name);
    }

    public void denyClicked()
    {
        inputPanel.SetActive(false);

        if (cameraControl != null)
        {
            cameraControl.isCameraPositionLocked = false;
        }
    }

    public void hideSelf()
    {
        SetActive(false);
        UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(saveGameHeaderRect);
    }
}
