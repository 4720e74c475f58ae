/*
 * JSON shape of the save index used by NewSaveValidator; appVersion starts empty, so a fresh index
 * always counts as a version change.
 */
using System.Collections.Generic;

[System.Serializable]
public class SavesData 
{
    public SaveInfoData saveDataToLoad;

    public List<SaveInfoData> compatibleSaves = new List<SaveInfoData>();
    public List<SaveInfoData> incompatibleSaves = new List<SaveInfoData>();
    public List<string> incompatibleSavePaths = new List<string>();
    public SaveInfoData[] savesWithSlots = new SaveInfoData[8];
    public string appVersion = "";
}
