/*
 * A confirmation dialog shown before loading a save slot. InitIndexOfElementToLoad stores the slot
 * index and calls ActivateLoadGameCheckPanel. That call refreshes the four labels and shows the
 * panel only when the load menu reports that slot exists. LoadChosenGame passes the stored index
 * to the load menu's elementClicked. The labels use the default localization unless SetDocLoc has
 * supplied a document.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ZalvaTor;

public class YesOrNoLoadGame : BaseComponentCacheBehaviour
{
    [SerializeField] private LoadMenuControl _loadMenuControl;
    
    [Header("Labels")]
    [SerializeField] private TextMeshProUGUI _headerLabel;
    [SerializeField] private TextMeshProUGUI _textLabel;
    [SerializeField] private TextMeshProUGUI _yesLabel;
    [SerializeField] private TextMeshProUGUI _noLabel;
    
    [Header("Translations texts")]
    [SerializeField] private ObjectLocalizedText _headerLabelTranslation;
    [SerializeField] private ObjectLocalizedText _textLabelTranslation;
    [SerializeField] private ObjectLocalizedText _yesLabelTranslation;
    [SerializeField] private ObjectLocalizedText _noLabelTranslation;
    
    
    
    /// <summary>
    /// Stays null until SetDocLoc is called. While it is null, AssignText uses the parameterless
    /// update.
    /// </summary>
    private GoogleSheetDocumentLocalization _loc;
    /// <summary>
    /// Defaults to 0, so LoadChosenGame before any InitIndexOfElementToLoad targets slot 0.
    /// </summary>
    private int _indexOfElement;
    
    
    public void ActivateLoadGameCheckPanel()
    {
        UpdateLocalization();
        // When the slot does not exist, the panel is not shown, and an already visible panel is
        // left as it is.
        if (_loadMenuControl.checkIfElementToLoadExists(_indexOfElement))
        {
            gameObject.SetActive(true);
        }
    }
    
    public void DeactivateLoadGameCheckPanel()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// This method inits index of element needed to load save
    /// </summary>
    /// <param name="indexOfElement"></param>
    public void InitIndexOfElementToLoad(int indexOfElement)
    {
        _indexOfElement = indexOfElement;
        ActivateLoadGameCheckPanel();
    }
    
    /// <summary>
    /// Loads the chosen save element
    /// </summary>
    public void LoadChosenGame()
    {
        _loadMenuControl.elementClicked(_indexOfElement);
    }
    
    /// <summary>
    /// Assigning all translatied texts
    /// </summary>
    public void UpdateLocalization()
    {
        AssignText(_headerLabel, _headerLabelTranslation);
        AssignText(_textLabel, _textLabelTranslation);
        AssignText(_yesLabel, _yesLabelTranslation);
        AssignText(_noLabel, _noLabelTranslation);
    }
    
    /// <summary>
    /// First updates the localized-text helper, from the stored document if one was set, then
    /// copies its current text into the label.
    /// </summary>
    private void AssignText(TextMeshProUGUI label, ObjectLocalizedText text)
    {
        if (_loc == null)
        {
            text.updateText();
        }
        else
        {
            text.updateText(_loc);
        }
        label.text = text.getText();
    }

    public void SetDocLoc(GoogleSheetDocumentLocalization doc)
    {
        _loc = doc;
    }
}
