/*
 * Serializable description of one save, held inside the binary save and in the JSON index. version
 * is compared with the app version, path and pathDirectory serve as lookup keys, and slotUsed
 * indexes an eight-entry slot table.
 */
using System;

[System.Serializable]
public class SaveInfoData
{
    [UnityEngine.SerializeField]
    public int id;
    [UnityEngine.SerializeField]
    public string version;
    [UnityEngine.SerializeField]
    public string path;
    [UnityEngine.SerializeField]
    public string pathDirectory;
    [UnityEngine.SerializeField]
    public string name;
    [UnityEngine.SerializeField]
    public int playtime;
    [UnityEngine.SerializeField]
    public string date;
    [UnityEngine.SerializeField]
    public int isUsed;
    [UnityEngine.SerializeField]
    public int slotUsed;
    [UnityEngine.SerializeField]
    public string gameVersion;
    [UnityEngine.SerializeField]
    public string MapName;

}
