/*
 * A ScriptableObject that holds a save registry in the same savesData.json file. Several of its
 * public methods reload from that file before acting and write it back afterward. getValidSaves
 * drives the flow: reload, demote compatible entries when the stored appVersion differs from
 * Application.version, classify each *.save file, then return a copy of the compatible list.
 * JsonUtility writes every [SerializeField] field, including the private compatibleSavePaths, so
 * all of them round-trip through the file.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

[CreateAssetMenu(menuName = "HellAssets/Data/SaveGames/SavedFilesData")]
public class SavedFilesData : ScriptableObject
{
    [SerializeField]
    public SaveInfoData saveDataToLoad;

    [SerializeField]
    public List<SaveInfoData> compatibleSaves = new List<SaveInfoData>();
    [SerializeField]
    public List<SaveInfoData> incompatibleSaves = new List<SaveInfoData>();
    /// <summary>
    /// Indexed by slotUsed, so slot numbers must lie in 0 to 7.
    /// </summary>
    [SerializeField]
    public SaveInfoData[] savesWithSlots = new SaveInfoData[8];
    //Paths for saves that are compatible with the current version
    [SerializeField]
    private List<string> compatibleSavePaths = new List<string>();
    //Paths for saves that contain the incorrect version. Stays here for quick version checking without scanning save datas
    [SerializeField]
    public List<string> incompatibleSavePaths = new List<string>();
    //Stores the versions of incompatible saves
    [SerializeField]
    public List<string> incompatibleSaveVersions = new List<string>();
    [SerializeField]
    public string appVersion;

    public SaveInfoData GetSaveInfoData()
    {
        updateFromJSON();
        return saveDataToLoad;
    }

    /// <summary>
    /// Does not write the file. GetSaveInfoData reloads first, so a value set here and never saved
    /// is replaced by the file's value whenever the file exists.
    /// </summary>
    public void setSaveInfoData(SaveInfoData data)
    {
        saveDataToLoad = data;
    }

    private void saveToJSON()
    {
        var json = JsonUtility.ToJson(this);
        File.WriteAllText(Application.persistentDataPath + "/savesData.json", json);
    }

    /// <summary>
    /// A missing file leaves the fields unchanged. FromJsonOverwrite fills an existing instance, so
    /// a temporary one is created, each field is copied across and the temporary is destroyed.
    /// Fields absent from the JSON take the temporary's initializer defaults.
    /// </summary>
    private void updateFromJSON()
    {
        if (!File.Exists(Application.persistentDataPath + "/savesData.json"))
        {
            return;
        }
        var tempData = ScriptableObject.CreateInstance<SavedFilesData>();
        JsonUtility.FromJsonOverwrite(File.ReadAllText(Application.persistentDataPath + "/savesData.json"), tempData);
        saveDataToLoad = tempData.saveDataToLoad;
        compatibleSaves = tempData.compatibleSaves;
        incompatibleSaves = tempData.incompatibleSaves;
        savesWithSlots = tempData.savesWithSlots;
        compatibleSavePaths = tempData.compatibleSavePaths;
        incompatibleSavePaths = tempData.incompatibleSavePaths;
        incompatibleSaveVersions = tempData.incompatibleSaveVersions;
        appVersion = tempData.appVersion;
        DestroyImmediate(tempData);
    }

    private int findSaveIncompatiblePathsIndex(string path)
    {
        return incompatibleSavePaths.FindIndex((string x) => x == path);
    }

    /// <summary>
    /// The file is written whether or not the version changed.
    /// </summary>
    public void checkVersionAndHandle()
    {
        updateFromJSON();
        if (appVersion != Application.version)
        {
            handleWrongAppVersion(appVersion);
        }
        saveToJSON();
    }

    private int getSlotUsedIndex(int slot)
    {
        return compatibleSaves.FindIndex((SaveInfoData x) => x.slotUsed == slot);
    }

    /// <summary>
    /// checkVersionAndHandle reloads again, so the first reload is repeated. The result is a new
    /// list, so a caller's edits do not change compatibleSaves.
    /// </summary>
    public List<SaveInfoData> getValidSaves()
    {
        updateFromJSON();
        checkVersionAndHandle();
        string[] foundPaths = Directory.GetFiles(Application.persistentDataPath, "*.save");
        List<SaveInfoData> compatibles = processAndGetValidInfoData(foundPaths);
        saveToJSON();
        return compatibles;
    }

    private SaveInfoData getInfoDataFromSave(string path)
    {
        try
        {
            using (Stream stream = File.Open(path, FileMode.Open))
            {
                BinaryFormatter bformatter = new BinaryFormatter();
                bformatter.Binder = new SaveTypesBinder();

                GameData deserializedObject = (GameData)bformatter.Deserialize(stream);
                if (deserializedObject != null)
                {
                    return deserializedObject.saveInfoData;
                }
                return null;
            }
        }
        catch (System.Exception)
        {
            return null;
        }
    }
    /// <summary>
    /// Versions are compared with appVersion, which equals Application.version after
    /// checkVersionAndHandle. Unreadable files go to incompatibleSavePaths, same-version saves
    /// become compatible, and every other save becomes an incompatible entry. Only a save with a
    /// null or empty version has pathDirectory set to the file.
    /// </summary>
    private List<SaveInfoData> processAndGetValidInfoData(string[] foundPaths)
    {
        List<SaveInfoData> compatibles = new List<SaveInfoData>();
        for (int i = 0; i < foundPaths.Length; i++)
        {
            int incompatibleIndex = findIncompatibleSaveIndex(foundPaths[i]);
            int incompatiblePathIndex = findSaveIncompatiblePathsIndex(foundPaths[i]);
            bool isCompatible = newCheckSaveCompatible(foundPaths[i]);
            if (!isCompatible)
            {
                if (incompatibleIndex >= 0)
                {
                    if (incompatibleSaves[incompatibleIndex].version == appVersion)
                    {
                        moveSaveFromIncompatibleToCompatible(incompatibleSaves[incompatibleIndex]);
                    }
                    continue;
                }
                if (incompatiblePathIndex >= 0)
                {
                    continue;
                }
                var curInfoData = getInfoDataFromSave(foundPaths[i]);
                if (curInfoData == null)
                {
                    incompatibleSavePaths.Add(foundPaths[i]);
                    continue;
                }
                var versionTemp = curInfoData.version;
                if (versionTemp == appVersion)
                {
                    // addCompatibleSave reloads from the file before acting, so this write keeps
                    // the changes made so far in this loop from being replaced by that reload.
                    saveToJSON();
                    addCompatibleSave(curInfoData);
                    continue;
                }
                if (versionTemp == null || versionTemp.Length <= 0)
                {
                    curInfoData.pathDirectory = foundPaths[i];
                }
                addIncompatibleSave(curInfoData);
            }
        }
        compatibles.AddRange(compatibleSaves);
        return compatibles;
    }

    /// <summary>
    /// Reloads, deletes the file of the entry currently in this slot, replaces or appends the
    /// entry, fills the slot and writes the file. path and pathDirectory are not changed here.
    /// </summary>
    public void addCompatibleSave(SaveInfoData infoData)
    {
        updateFromJSON();
        removeOldOverwrittenSave(infoData);
        int slotIndex = getSlotUsedIndex(infoData.slotUsed);
        if (slotIndex >= 0)
        {
            compatibleSaves[slotIndex] = infoData;
        }
        else
        {
            compatibleSaves.Add(infoData);
        }
        savesWithSlots[infoData.slotUsed] = infoData;

        saveToJSON();
    }

    /// <summary>
    /// Reads the current occupant of the slot and deletes its file when that occupant's path is
    /// non-empty.
    /// </summary>
    private void removeOldOverwrittenSave(SaveInfoData infoData)
    {

        if (savesWithSlots[infoData.slotUsed].path.Length > 0)
        {
            string tempPath = savesWithSlots[infoData.slotUsed].path;
            removeSaveFile(tempPath);
        }
    }

    private void removeSaveFile(string path)
    {
        File.Delete(path);
    }

    private void addIncompatibleSave(SaveInfoData infoData)
    {
        incompatibleSaves.Add(infoData);
    }

    private void moveSaveFromIncompatibleToCompatible(SaveInfoData data)
    {
        compatibleSaves.Add(data);
        incompatibleSaves.Remove(data);
        savesWithSlots[data.slotUsed] = data;
    }

    private int findIncompatibleSaveIndex(string path)
    {
        return incompatibleSaves.FindIndex((SaveInfoData x) => x.pathDirectory == path);
    }
    private int newFindCompatibleIndex(string path)
    {
        return compatibleSaves.FindIndex((SaveInfoData x) => x.path == path);
    }

    private bool newCheckSaveCompatible(string path)
    {
        for (int i = 0; i < compatibleSaves.Count; i++)
        {
            if (compatibleSaves[i].pathDirectory == path && compatibleSaves[i].version == Application.version)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Old paths are moved with oldVersion repeated once per path, so incompatibleSavePaths and
    /// incompatibleSaveVersions grow in step. Example: paths a and b with old version "1.0" add
    /// "1.0" twice. Entries whose own version already matches are then promoted again, and
    /// appVersion is updated last.
    /// </summary>
    private void handleWrongAppVersion(string oldVersion)
    {
        incompatibleSavePaths.AddRange(compatibleSavePaths);
        incompatibleSaveVersions.AddRange(System.Linq.Enumerable.Repeat(oldVersion, compatibleSavePaths.Count));
        incompatibleSaves.AddRange(compatibleSaves);
        compatibleSaves.Clear();
        compatibleSavePaths.Clear();
        checkSavesVersion();
        appVersion = Application.version;
    }

    private void checkSavesVersion()
    {
        for (int i = 0; i < incompatibleSaves.Count; i++)
        {
            if (incompatibleSaves[i].version == Application.version)
            {
                moveSaveFromIncompatibleToCompatible(incompatibleSaves[i]);
            }
        }
    }

    /// <summary>
    /// Adds without writing the file.
    /// </summary>
    public void addCompatibleSavePath(string path)
    {
        compatibleSavePaths.Add(path);
    }

    /// <summary>
    /// Removes by value without writing the file. The overload below removes by list position and
    /// persists.
    /// </summary>
    public void removeInfoData(SaveInfoData data)
    {
        compatibleSaves.Remove(data);
    }

    public void removeInfoData(int index)
    {
        updateFromJSON();
        compatibleSaves.RemoveAt(index);
        saveToJSON();
    }
}
