/*
 * Editor helper asset that keeps the current game version stamped into new saves. Its context-menu
 * command rebuilds `versions` from the validator's compatible saves, one entry per save in the
 * form 'name'(gameVersion).
 */
using System.Collections.Generic;
using UnityEngine;






[CreateAssetMenu(menuName = "HellAssets/Settings/SavedGameVersionSO")]
public class SavedGameVersionSO : ScriptableObject
{
    public string CurrentVersionOfTheGame
    {
        get => currentVersionOfTheGame;
        set => currentVersionOfTheGame = value;
    }


    [SerializeField] private List<string> versions = new();
    [SerializeField] private string currentVersionOfTheGame = "";

    private NewSaveValidator saveValidator = new();

    /// <summary>
    /// Run from the inspector's context menu; for example, a save named "Hell" with version "A"
    /// adds "'Hell'(A)".
    /// </summary>
    [ContextMenu("CheckSavedGameVersion")]
    public void CheckSavedGameVersion()
    {
        saveValidator.startValidate();
        var compSaves = saveValidator.data.compatibleSaves;
        // The list is cleared first, so it mirrors the current scan without keeping older entries.
        versions.Clear();
        for(int i = 0; i < compSaves.Count; ++i)
        {
            string returnVersion = compSaves[i].name;
            string gameVersion = compSaves[i].gameVersion;
            versions.Add("'" + returnVersion + "'" + "(" + gameVersion + ")");
        }
    }
}
