/*
 * Keeps a registry of save files in savesData.json under Application.persistentDataPath. It sorts
 * the *.save files found there into compatible entries, incompatible entries and unreadable paths
 * by comparing each save's recorded version with Application.version. startValidate is the entry
 * point: it reloads the JSON, demotes every compatible entry when the stored appVersion differs
 * from the running version, drops entries whose files are gone, classifies the remaining files and
 * writes the JSON back. Save files are read with BinaryFormatter and SaveTypesBinder, and a failed
 * read yields null instead of an exception. The data field and the JSON file are the shared state,
 * and several mutators write the file immediately.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class NewSaveValidator
{
    /// <summary>
    /// In-memory copy of the registry. updateFromJSON replaces the whole object, so a reference
    /// taken earlier, such as a list from getValidSaves, stops tracking it after a reload.
    /// </summary>
    public SavesData data = new SavesData();

    public void saveDataToJSON()
    {
        var json = JsonUtility.ToJson(data);
        File.WriteAllText(Application.persistentDataPath + "/savesData.json", json);
    }

    public void updateFromJSON()
    {
        // A missing file is first created from the current data so the read below has something to
        // parse. On a first run that is a default SavesData.
        if (!File.Exists(Application.persistentDataPath + "/savesData.json"))
        {
            saveDataToJSON();
        }

        try
        {
            // data is assigned only after a successful parse. A corrupt file falls to the catch,
            // which discards its contents and overwrites it with an empty registry.
            var tempData = JsonUtility.FromJson<SavesData>(File.ReadAllText(Application.persistentDataPath + "/savesData.json"));
            data = tempData;
        }
        catch (Exception)
        {
            data = new SavesData();
            saveDataToJSON();
        }
    }

    /// <summary>
    /// Returns null only when data is null. Otherwise it returns the live list, so a caller's edits
    /// change the registry directly.
    /// </summary>
    public List<SaveInfoData> getValidSaves()
    {
        if (data == null)
        {
            return null;
        }
        return data.compatibleSaves;
    }

    /// <summary>
    /// Rewrites every loadable .save file so its saveInfoData.version becomes newVersion, or
    /// Application.version when the argument is null or empty. Files that getGameData cannot load
    /// are skipped, and neither data nor the JSON file is touched.
    /// </summary>
    public void updateAllSavesToCurrentVersion(string newVersion = null)
    {
        if (newVersion == null || newVersion.Length <= 0)
        {
            newVersion = Application.version;
        }
        string[] foundPaths = Directory.GetFiles(Application.persistentDataPath, "*.save");
        for (int i = 0; i < foundPaths.Length; i++)
        {
            var temp = getGameData(foundPaths[i]);
            if (temp != null)
            {
                Debug.Log(temp.saveInfoData.version);
                temp.saveInfoData.version = newVersion;
                Debug.Log(temp.saveInfoData.version);
                updateSaveInfoData(temp, foundPaths[i]);
            }
        }
    }

    private void updateSaveInfoData(GameData gameData, string path)
    {
        // Serializes to path + ".tmp" first and then copies over the original with overwrite on.
        // If serialization throws, the original save is left as it was, and the exception is only
        // logged.
        string tempPath = path + ".tmp";
        try
        {
            using (Stream stream = File.Open(tempPath, FileMode.Create))
            {
                BinaryFormatter bformatter = new BinaryFormatter();
                bformatter.Serialize(stream, gameData);
                stream.Close();
            }
            File.Copy(tempPath, path, true);
            File.Delete(tempPath);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Returns null when the file cannot be opened, deserialization or the cast to GameData fails,
    /// or the object has no saveInfoData. The Binder set below resolves the types read from the
    /// stream.
    /// </summary>
    public GameData getGameData(string path)
    {
        try
        {
            using (Stream stream = File.Open(path, FileMode.Open))
            {
                BinaryFormatter bformatter = new BinaryFormatter();
                bformatter.Binder = new SaveTypesBinder();

                GameData deserializedObject = (GameData)bformatter.Deserialize(stream);
                if (deserializedObject == null || deserializedObject.saveInfoData == null)
                {
                    return null;
                }
                return deserializedObject;
            }
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Example: the JSON holds appVersion "1.0" and the game runs "1.1". Every compatible entry
    /// moves to incompatibleSaves and "1.1" is stored and written. verifyAndUpdateSaves then
    /// promotes an entry again only if its own version is "1.1".
    /// </summary>
    public void startValidate()
    {
        updateFromJSON();
        if (data.appVersion != Application.version)
        {
            data.appVersion = Application.version;
            moveCompatibleSavesToIncompatible();
        }

        updateFromJSON();
        string[] foundPaths = Directory.GetFiles(Application.persistentDataPath, "*.save");
        verifyAndUpdateSaves(foundPaths);
        // verifyAndUpdateSaves adds incompatible entries and paths without writing, so this final
        // write is what persists them.
        saveDataToJSON();
    }

    private void moveCompatibleSavesToIncompatible()
    {
        data.incompatibleSaves.AddRange(data.compatibleSaves);
        data.compatibleSaves.Clear();
        saveDataToJSON();
    }

    /// <summary>
    /// Rebuilds the three lists so they keep only entries whose path matches a file in
    /// directoryPaths, which drops entries whose files were deleted. Each file is looked up in
    /// order: compatible, then incompatible, then raw paths. A path present in several lists
    /// survives only in the first. Example: compatibleSaves holds a and b and only b.save exists,
    /// so compatibleSaves becomes [b]. Files in none of the lists are not added here.
    /// </summary>
    private void removeUnavailableSaves(string[] directoryPaths)
    {
        List<SaveInfoData> validData = new List<SaveInfoData>();
        List<SaveInfoData> wrongVersionData = new List<SaveInfoData>();
        List<string> wrongVersionPaths = new List<string>();

        for (int i = 0; i < directoryPaths.Length; i++)
        {
            string curPath = directoryPaths[i];

            int compatibleIndex = getPathInCompatibleSavesIndex(curPath);
            if (compatibleIndex >= 0)
            {
                validData.Add(data.compatibleSaves[compatibleIndex]);
                continue;
            }

            int incompatibleIndex = getPathInIncompatibleSavesIndex(curPath);
            if (incompatibleIndex >= 0)
            {
                wrongVersionData.Add(data.incompatibleSaves[incompatibleIndex]);
                continue;
            }

            int incompatiblePathsIndex = getStillAvailablePathsFromDirectory(curPath);
            if (incompatiblePathsIndex >= 0)
            {
                wrongVersionPaths.Add(data.incompatibleSavePaths[incompatiblePathsIndex]);
                continue;
            }
        }
        data.compatibleSaves = validData;
        data.incompatibleSaves = wrongVersionData;
        data.incompatibleSavePaths = wrongVersionPaths;

        saveDataToJSON();
    }

    /// <summary>
    /// Matches on either path or pathDirectory and returns the first matching index, or -1.
    /// </summary>
    private int getPathInCompatibleSavesIndex(string curPath)
    {
        for (int i = 0; i < data.compatibleSaves.Count; i++)
        {
            if (curPath == data.compatibleSaves[i].path || curPath == data.compatibleSaves[i].pathDirectory)
            {
                return i;
            }
        }
        return -1;
    }
    private int getPathInIncompatibleSavesIndex(string curPath)
    {
        for (int i = 0; i < data.incompatibleSaves.Count; i++)
        {
            if (curPath == data.incompatibleSaves[i].path || curPath == data.incompatibleSaves[i].pathDirectory)
            {
                return i;
            }
        }
        return -1;
    }
    /// <summary>
    /// Returns the index of the first exact match in incompatibleSavePaths, or -1.
    /// </summary>
    private int getStillAvailablePathsFromDirectory(string curPath)
    {
        for (int i = 0; i < data.incompatibleSavePaths.Count; i++)
        {
            if (curPath == data.incompatibleSavePaths[i] || curPath == data.incompatibleSavePaths[i])
            {
                return i;
            }
        }
        return -1;
    }

    private void verifyAndUpdateSaves(string[] foundPaths)
    {
        if (data == null)
        {
            data = new SavesData();
        }
        updateFromJSON();
        // Pruning runs first, so the lookups below see only entries whose file is still on disk.
        removeUnavailableSaves(foundPaths);

        for (int i = 0; i < foundPaths.Length; i++)
        {
            // The index is recomputed for every file because the branches below add to and remove
            // from the lists. Here the lookup compares pathDirectory only.
            int incompatibleIndex = findIncompatibleSaveIndex(foundPaths[i]);
            int incompatiblePathIndex = findSaveIncompatiblePathsIndex(foundPaths[i]);
            bool isCompatible = newCheckSaveCompatible(foundPaths[i]);
            if (!isCompatible)
            {
                // A known incompatible entry is promoted only when its stored version now equals
                // the running one. Otherwise the file is left alone and not read again.
                if (incompatibleIndex >= 0)
                {
                    if (data.incompatibleSaves[incompatibleIndex].version == Application.version)
                    {
                        moveSaveFromIncompatibleToCompatible(data.incompatibleSaves[incompatibleIndex]);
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
                    addIncompatibleSavePath(foundPaths[i]);
                    continue;
                }
                else if (curInfoData.version == Application.version)
                {
                    // addCompatibleSave sets both path fields to this file. If another compatible
                    // entry already uses the same slot, it deletes that entry's file from disk.
                    // Example: a.save holds slot 2 and b.save is read with slot 2, so a.save is
                    // deleted and b's entry takes its place.
                    addCompatibleSave(curInfoData, foundPaths[i]);
                    continue;
                }
                else if (curInfoData.version.Length > 0)
                {
                    // Both path fields point at the file so later lookups by path or pathDirectory
                    // find this entry.
                    curInfoData.pathDirectory = foundPaths[i];
                    curInfoData.path = foundPaths[i];
                    if (curInfoData.pathDirectory.Length <= 0)
                    {
                        curInfoData.pathDirectory = foundPaths[i];
                    }
                    if (curInfoData.path.Length <= 0)
                    {
                        curInfoData.path = foundPaths[i];
                    }
                    addIncompatibleSave(curInfoData);
                    continue;
                }
                else
                {
                    addIncompatibleSavePath(foundPaths[i]);
                    continue;
                }
            }
        }
    }
    private int findIncompatibleSaveIndex(string path)
    {
        return data.incompatibleSaves.FindIndex((SaveInfoData x) => x.pathDirectory == path);
    }

    private int findSaveIncompatiblePathsIndex(string path)
    {
        return data.incompatibleSavePaths.FindIndex((string x) => x == path);
    }

    /// <summary>
    /// True only when an entry's pathDirectory equals path and its version equals the running
    /// version.
    /// </summary>
    private bool newCheckSaveCompatible(string path)
    {
        for (int i = 0; i < data.compatibleSaves.Count; i++)
        {
            if (data.compatibleSaves[i].pathDirectory == path && data.compatibleSaves[i].version == Application.version)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Adds the entry, removes it from the incompatible list and records it in its slot. Nothing is
    /// written here, so the caller must persist.
    /// </summary>
    private void moveSaveFromIncompatibleToCompatible(SaveInfoData saveData)
    {
        data.compatibleSaves.Add(saveData);
        data.incompatibleSaves.Remove(saveData);
        data.savesWithSlots[saveData.slotUsed] = saveData;
    }

    /// <summary>
    /// Order matters: the file of any compatible entry with the same slot is deleted, then that
    /// entry is replaced in place or the new one is appended, then the slot map is updated and the
    /// JSON is written. Both lookups find the first entry with this slot, so the list keeps one
    /// entry per slot.
    /// </summary>
    public void addCompatibleSave(SaveInfoData infoData, string newPath = "")
    {
        if (newPath.Length > 0)
        {
            infoData.path = newPath;
            infoData.pathDirectory = newPath;
        }
        int inUsedSlotIndex = findUsedSlotIndex(infoData.slotUsed);
        if (inUsedSlotIndex >= 0)
        {
            removeOverwittenSave(inUsedSlotIndex);
        }

        int slotIndex = getSlotUsedIndex(infoData.slotUsed);
        if (slotIndex >= 0)
        {
            data.compatibleSaves[slotIndex] = infoData;
        }
        else
        {
            data.compatibleSaves.Add(infoData);
        }
        data.savesWithSlots[infoData.slotUsed] = infoData;

        saveDataToJSON();
    }
    private int findUsedSlotIndex(int index)
    {
        for (int i = 0; i < data.compatibleSaves.Count; i++)
        {
            if (data.compatibleSaves[i].slotUsed == index)
            {
                return i;
            }
        }
        return -1;
    }
    private void removeOverwittenSave(int index)
    {
        removeSaveFile(data.compatibleSaves[index].path);
    }

    private void removeOldOverwrittenSave(SaveInfoData infoData)
    {
        if (data.savesWithSlots[infoData.slotUsed].path.Length > 0)
        {
            string tempPath = data.savesWithSlots[infoData.slotUsed].path;
            removeSaveFile(tempPath);
        }
    }

    private void removeSaveFile(string path)
    {
        File.Delete(path);
    }

    private void addIncompatibleSave(SaveInfoData infoData)
    {
        data.incompatibleSaves.Add(infoData);
    }

    private void addIncompatibleSavePath(string path)
    {
        data.incompatibleSavePaths.Add(path);
    }

    private int getSlotUsedIndex(int slot)
    {
        return data.compatibleSaves.FindIndex((SaveInfoData x) => x.slotUsed == slot);
    }

    /// <summary>
    /// Same loading rules as getGameData, but only the saveInfoData is returned.
    /// </summary>
    private SaveInfoData getInfoDataFromSave(string path)
    {
        try
        {
            using (Stream stream = File.Open(path, FileMode.Open))
            {
                BinaryFormatter bformatter = new BinaryFormatter();
                bformatter.Binder = new SaveTypesBinder();

                GameData deserializedObject = (GameData)bformatter.Deserialize(stream);
                if (deserializedObject == null || deserializedObject.saveInfoData == null)
                {
                    return null;
                }
                return deserializedObject.saveInfoData;
            }
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// index is a slot number, not a list position. The first compatible entry with the same path
    /// as that slot's entry is removed, the slot is cleared and the JSON is written. The save file
    /// on disk stays.
    /// </summary>
    public void removeInfoData(int index)
    {
        var tempSave = data.savesWithSlots[index];
        for (int i = 0; i < data.compatibleSaves.Count; i++)
        {
            if (data.compatibleSaves[i].path == tempSave.path)
            {
                data.compatibleSaves.RemoveAt(i);
                break;
            }
        }
        data.savesWithSlots[index] = null;

        saveDataToJSON();
    }

    /// <summary>
    /// Records which entry to load and persists it immediately.
    /// </summary>
    public void setSaveInfoData(SaveInfoData newData)
    {
        data.saveDataToLoad = newData;
        saveDataToJSON();
    }
}
