/*
 * Copies the version text shown in the UI into a shared ScriptableObject during Awake, so other
 * code can read the current game version. If either reference is missing, it logs an error and
 * skips the copy.
 */
using TMPro;
using UnityEngine;

public class GameVersionController : MonoBehaviour
{
    [SerializeField]
    private SavedGameVersionSO savedGameVersionSO;
    [SerializeField]
    private TMP_Text versionOfTheGame;

    public SavedGameVersionSO SavedGameVersionSO { get => savedGameVersionSO; set => savedGameVersionSO = value; }
    private void Awake()
    {
        if (versionOfTheGame == null)
        {
            Debug.LogError("Assign versionOfTheGame TextMeshProUGUI in GameVersionController");
            return;
        }

        if (savedGameVersionSO == null)
        {
            Debug.LogError("Assign savedGameVersionSO ScriptableObject in GameVersionController");
            return;
        }

        // The label's text in the scene is the value that gets stored here.
        savedGameVersionSO.CurrentVersionOfTheGame = versionOfTheGame.text;
    }

    private void Start()
    {
        Debug.LogError("OK");
    }
}
