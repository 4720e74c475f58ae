/*
 * Confirmation panel for deleting a save, used by both the load menu and the save menu. Callers
 * first set the slot index and which menu asked, and `DeleteElement` then passes the index to that
 * menu's `removeSaveClicked`. Its four labels get their text from localized-text objects when the
 * panel opens and, once registered, on language changes.
 */
using TMPro;
using UnityEngine;
using ZalvaTor;

public class YesOrNoDeleteSavePanel : BaseComponentCacheBehaviour
{
    [SerializeField]
    private LoadMenuControl _loadMenuControl;
    [SerializeField]
    private SaveMenuControl _saveMenuControl;

    [Header("Labels")]
    [SerializeField]
    private TextMeshProUGUI _headerLabel;
    [SerializeField]
    private TextMeshProUGUI _textLabel;
    [SerializeField]
    private TextMeshProUGUI _yesLabel;
    [SerializeField]
    private TextMeshProUGUI _noLabel;

    [Header("Translations texts")]
    [SerializeField]
    private ObjectLocalizedText _headerLabelTranslation;
    [SerializeField]
    private ObjectLocalizedText _textLabelTranslation;
    [SerializeField]
    private ObjectLocalizedText _yesLabelTranslation;
    [SerializeField]
    private ObjectLocalizedText _noLabelTranslation;

    private GoogleSheetDocumentLocalization _loc;

    /// <summary>
    /// Defaults to false, so the save menu handles the delete unless SetLoadingFromLoadingControl
    /// was called.
    /// </summary>
    private bool _isDeletingFromLoadingControl;
    /// <summary>
    /// Defaults to 0; it should be set through InitIndexOfElementToDelete before DeleteElement
    /// runs.
    /// </summary>
    private int _indexOfElement;

    public void ActivateDeleteSavePanel()
    {
        gameObject.SetActive(true);

        // Texts are refreshed only when the global data container exists.
        if (GlobalDataContainer.It != null)
        { 
            UpdateLocalization();
        }
    }

    public void DeactivateDeleteSavePanel() => gameObject.SetActive(false);


    public void InitIndexOfElementToDelete(int indexOfElement) => _indexOfElement = indexOfElement;
    public void SetLoadingFromLoadingControl() => _isDeletingFromLoadingControl = true;
    public void SetLoadingFromSavingControl() => _isDeletingFromLoadingControl = false;

    public void DeleteElement()
    {
        if (_isDeletingFromLoadingControl)
        {
            _loadMenuControl.removeSaveClicked(_indexOfElement);

        }
        else
        {
            _saveMenuControl.removeSaveClicked(_indexOfElement);
        }
    }

    public void UpdateLocalization()
    {

        AssignText(_headerLabel, _headerLabelTranslation);

        AssignText(_textLabel, _textLabelTranslation);

        AssignText(_yesLabel, _yesLabelTranslation);

        AssignText(_noLabel, _noLabelTranslation);
    }

    private void AssignText(TextMeshProUGUI label, ObjectLocalizedText text)
    {
        // Uses the parameterless update when no document is set, otherwise the update with that
        // document.
        if (_loc == null)
            text.updateText();
        else
            text.updateText(_loc);

        label.text = text.getText();

    }

    /// <summary>
    /// Ties each translation to its own label, so all four texts follow later language changes.
    /// </summary>
    public void RegistrerTranstaltion(LocalizationEvent languageChangedEvent, GoogleSheetDocumentLocalization docLoc, HellSettings hellSettings)
    {
        _headerLabelTranslation.registerEventStandalone(languageChangedEvent, docLoc, hellSettings, _headerLabel);
        _textLabelTranslation.registerEventStandalone(languageChangedEvent, docLoc, hellSettings, _textLabel);
        _yesLabelTranslation.registerEventStandalone(languageChangedEvent, docLoc, hellSettings, _yesLabel);
        _noLabelTranslation.registerEventStandalone(languageChangedEvent, docLoc, hellSettings, _noLabel);
    }
}
