using System;
using System.Collections.Generic;
using UnityEngine;
using ZalvaTor;

/// <summary>
/// Asks for the difficulty before a game starts. The chosen level is stored where the game scene
/// reads it (PlayerPrefs "Difficulty"), then the start passed to Open runs.
/// </summary>
public class DifficultyPopup : MonoBehaviour
{
    /// <summary>
    /// The popup's captions, each with its text container set.
    /// </summary>
    [SerializeField]
    private List<ObjectLocalizedText> _labelTranslations = new List<ObjectLocalizedText>();

    private Action _onDifficultyChosen;

    public void Open(Action onDifficultyChosen)
    {
        _onDifficultyChosen = onDifficultyChosen;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Called by the difficulty buttons with the level's number, 0 being the easiest.
    /// </summary>
    public void ChooseDifficulty(int difficulty)
    {
        PlayerPrefs.SetInt("Difficulty", difficulty);
        Hide();
        _onDifficultyChosen();
    }

    public void RegistrerTranstaltion(LocalizationEvent languageChangedEvent, GoogleSheetDocumentLocalization docLoc, HellSettings hellSettings)
    {
        foreach (ObjectLocalizedText label in _labelTranslations)
        {
            label.registerEventStandalone(languageChangedEvent, docLoc, hellSettings);
        }
    }
}
