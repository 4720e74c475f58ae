/*
 * One entry in the architect-mode map list. Init fills in the number, name, preview, difficulty
 * stars and a completion percentage from the stored highscores. It then scans the compatible saves
 * for the newest one on this map, which backs the last-save button. The hover handlers swap
 * between two views, the last-save handler passes the chosen save on to the load scene, and the
 * play handler starts the map through the difficulty popup.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Linq;

public class ArchitectModeItem : MonoBehaviour
{

    private MainMenuController _MainMenu;

    [SerializeField]
    private GameObject _DefaultView;
    [SerializeField]
    private GameObject _HoverView;
    [SerializeField]
    private TextMeshProUGUI _NumberLabel;
    [SerializeField]
    private TextMeshProUGUI _NameLabel;
    [SerializeField]
    private TextMeshProUGUI _FinishValueLabel;
    [SerializeField]
    private GameObject _FnishedView;
    [SerializeField]
    private Image _Preview;
    [SerializeField]
    private Image[] _Stars;
    [SerializeField]
    private Sprite _StarActive;
    [SerializeField]
    private Sprite _StarInactive;
    [SerializeField]
    private Button _LastSaveButton;

    private SaveInfoData _Data;

    private int _Index;

    public void Init(string mapName, MainMenuController menu, Sprite icon, int index)
    {
        _MainMenu = menu;
        _Preview.sprite = icon;
        _Index = index;
        // Labels are 1-based while _Index stays 0-based into ArchitectModeMaps.
        _NumberLabel.text = (index + 1).ToString();
        MapDataInfo data = _MainMenu.ArchitectModeMaps[_Index];
        _NameLabel.text = mapName;

        int progress = HellProgressHighscore.GetBestLevel(data.map.name);
        int sinners = HellProgressHighscore.GetBestSinners(data.map.name);
        bool isCompleted = HellProgressHighscore.IsCompleted(data.map.name);
        // A completed map shows 100; otherwise level progress out of 9 is worth 80 and sinners out
        // of 50 are worth 10, e.g. level 3 and 25 sinners give 26.67 + 5 = 31.67, shown as 31%
        // after truncation.
        float result = (isCompleted ? 100f : ((progress / 9f) * 80f) + ((sinners / 50f) * 10f));

        int difficulty = _MainMenu.ArchitectModeMaps[_Index].Difficulty;


        // All stars are cleared first, then the first difficulty stars are lit, so difficulty 2
        // lights the first two.
        for (int i = 0; i < _Stars.Length; i++)
        {
            _Stars[i].sprite = _StarInactive;
        }

        for (int i = 0; i < difficulty; i++)
        {
            _Stars[i].sprite = _StarActive;
        }

        _FinishValueLabel.text = ((int)result).ToString() + "%";
        _FnishedView.SetActive(isCompleted);
        NewSaveValidator validator = new NewSaveValidator();
        // Validation rescans the save folder and rewrites the save index before the compatible
        // list is read.
        validator.startValidate();
        List<SaveInfoData> compatibleSaves = validator.data.compatibleSaves;
        if (compatibleSaves != null && compatibleSaves.Count > 0)
        {
            List<KeyValuePair<System.DateTime, SaveInfoData>> datakeys = new List<KeyValuePair<System.DateTime, SaveInfoData>>();
            for (int i = 0; i < compatibleSaves.Count; i++)
            {
                try
                {
                    if (compatibleSaves[i].MapName.Equals(data.map.name))
                    {
                        // A save whose date does not match this exact format, or whose map name is
                        // null, is logged and skipped rather than ending the scan.
                        System.DateTime time = System.DateTime.ParseExact(compatibleSaves[i].date, "HH:mm:ss dd/MM/yyyy", null);
                        KeyValuePair<System.DateTime, SaveInfoData> pair = new KeyValuePair<System.DateTime, SaveInfoData>(time, compatibleSaves[i]);
                        datakeys.Add(pair);
                    }
                }
                catch (System.Exception)
                {
                    Debug.Log("Parsowanie sejwa nieudane");
                }

            }
            if (datakeys.Count > 0)
            {
                _LastSaveButton.interactable = true;
                // The newest save by parsed date wins.
                _Data = datakeys.OrderByDescending(x => x.Key).ToArray()[0].Value;
            }
            else
            {
                _LastSaveButton.interactable = false;
                _Data = null;
            }
        }
        else
        {
            _LastSaveButton.interactable = false;
            _Data = null;
        }
    }

    public void LoadLastSaveClickHandler()
    {
        if (_Data != null)
        {
            // The index is loaded from disk before setSaveInfoData writes it back, so the other
            // entries in the file are kept.
            NewSaveValidator validator = new NewSaveValidator();
            validator.startValidate();
            validator.setSaveInfoData(_Data);
            // Flags for the load scene, stored together with the chosen save's name.
            PlayerPrefs.SetInt("LoadGame", 1);
            PlayerPrefs.SetString("LoadGameName", _Data.name);
            SceneManager.LoadScene("LoadMenu");
        }
    }

    public void OnHoverStart()
    {
        _DefaultView.SetActive(false);
        _HoverView.SetActive(true);
    }

    public void OnHoverEnd()
    {
        _DefaultView.SetActive(true);
        _HoverView.SetActive(false);
    }

    public void PlayClickHandler()
    {
        // The map starts inside the callback passed to the popup, not directly on click.
        _MainMenu.difficultyPopup.Open(() =>
        {
            _MainMenu.sandboxRandomMapLoader.runGameArchitectMode(_MainMenu.ArchitectModeMaps[_Index]);
        });
    }
}
