/*
 * Serializable container with the same save lists as the index classes, but without the app
 * version or the pending save.
 */
using UnityEngine;

using System.Collections.Generic;

[System.Serializable]
public class SavedFilesContainer
{
    public List<SaveInfoData> compatibleSaves = new List<SaveInfoData>();
    [SerializeField]
    public List<SaveInfoData> incompatibleSaves = new List<SaveInfoData>();
    /// <summary>
    /// Fixed at eight slots; compatibleSavePaths is private but still serialized through
    /// SerializeField.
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
}
