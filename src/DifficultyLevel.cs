/*
 * Shows one difficulty card whose localized text is cut into four sentences: three lower-cased
 * lines and an upper-cased summary. Show binds the text to the language event, fills the labels in
 * the selected language and then activates the object. Hide only deactivates it.
 */
using PixelCrushers;
using TMPro;
using ZalvaTor;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DifficultyLevel : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI firstLine;
    [SerializeField] private TextMeshProUGUI secondLine;
    [SerializeField] private TextMeshProUGUI thirdLine;
    [SerializeField] private TextMeshProUGUI summary;

    [SerializeField] private LocalizationEvent languageChangedEvent;
    [SerializeField] GoogleSheetDocumentLocalization docLoc;
    [SerializeField] HellSettings gameSettings;
    [SerializeField] private ObjectLocalizedText difficultyText;


    private string[] parsedTexts;

    public void Show()
    {
        difficultyText.registerEventStandalone(languageChangedEvent, docLoc, gameSettings);
        ParseText();
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void ParseText()
    {
        // Splitting on '.' must give at least four pieces, or the indexing below throws. For
        // example, "A. B. C. D." gives " B", " C", " D" and an empty fifth piece; the loop below
        // trims them.
        parsedTexts = difficultyText.getText(gameSettings.language.selectedLanguage).Split('.');
        for (int i = 0; i < parsedTexts.Length; i++)
        {
            // Removes a literal backslash-n pair, not a real line break.
            parsedTexts[i] = parsedTexts[i].Trim().Replace("\\n", "");
        }

        firstLine.SetText(parsedTexts[0].ToLower());
        secondLine.SetText(parsedTexts[1].ToLower());
        thirdLine.SetText(parsedTexts[2].ToLower());
        summary.SetText(parsedTexts[3].ToUpper());
    }
}
