/*
 * Links a GameTextSingle key to a DataLocalizationText found by category and name, and writes that
 * text plus appendAfterText into an optional TextMeshPro label. There are two lookup paths.
 * updateText() searches the global document, or the main menu's document, and writes the
 * default-language text. updateText(docLoc) searches the given document and writes the language
 * selected in usedSettings. The registration overloads subscribe different wrappers to a
 * LocalizationEvent, so later language changes either repeat the lookup or only rewrite the label
 * from the match already held.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using ZalvaTor;

[Serializable]
public class ObjectLocalizedText
{
    [SerializeField] public GameTextSingle textSearch;
    public string appendAfterText = "";

    public TextMeshProUGUI optionalTextContainer;

    [HideInInspector] public DataLocalizationText textLocalized;

    public GoogleSheetDocumentLocalization usedDocLoc;
    [HideInInspector] public HellSettings usedSettings;
    /// <summary>
    /// Set after getText has re-run the lookup.
    /// </summary>
    private bool onceTriedUpdate = false;

    /// <summary>
    /// Re-runs the global lookup for each item, in list order.
    /// </summary>
    public static void updateList(List<ObjectLocalizedText> objectLocalizedTexts)
    {
        foreach (ObjectLocalizedText item in objectLocalizedTexts)
        {
            item.updateText();
        }
    }

    public void registerEvent(LocalizationEvent eventType)
    {
        updateText();
        // Refreshes before subscribing so the label is filled now. Later events call
        // updateTextWrapper, which repeats the global lookup.
        eventType.registerEvent(updateTextWrapper);
    }

    public void updateOptionalTextContainer(TextMeshProUGUI newContainer)
    {
        optionalTextContainer = newContainer;
    }

    public void updateSearchText(GameTextSingle newText)
    {
        textSearch = newText;
        updateText();
    }

    public void registerEventStandalone()
    {
        // Takes both the event and the document from GlobalDataContainer.It. If either is missing,
        // nothing is looked up or subscribed.
        LocalizationEvent eventType = GlobalDataContainer.It.mainSettings.language.languageChangedEvent;
        usedDocLoc = GlobalDataContainer.It.gameTexts;
        if (eventType == null || usedDocLoc == null)
        {
            return;
        }

        updateText(usedDocLoc);
        // The subscribed wrapper rewrites the label from the existing textLocalized in the default
        // language and does no new lookup.
        eventType.registerEvent(updateTextInContainerWrapper);
    }

    public void registerEventStandalone(LocalizationEvent eventType, GoogleSheetDocumentLocalization docLoc)
    {
        usedDocLoc = docLoc;
        updateText(docLoc);
        // On a language change the label is rewritten in usedSettings' language from the match
        // found here. The document is not searched again.
        eventType.registerEvent(updateTextInContainerWrapperOwnLanguage);
    }

    public void registerEventStandalone(LocalizationEvent eventType, GoogleSheetDocumentLocalization docLoc,
        HellSettings settings, TextMeshProUGUI optionalTextNewContainer=null)
    {
        // Must be assigned before the delegated call, because updateText(docLoc) reads it to pick
        // the language.
        usedSettings = settings;
        if (optionalTextNewContainer != null)
        {
            // A null argument keeps the label already assigned.
            optionalTextContainer = optionalTextNewContainer;
        }

        registerEventStandalone(eventType, docLoc);
    }

    public void updateTextObject(GameTextSingle newText)
    {
        textSearch = newText;
        updateText();
    }

    public void updateTextInContainerWrapper()
    {
        if (optionalTextContainer != null)
        {
            if (textLocalized == null)
            {
                // The write below still happens. With a null match, ?. yields null and the label
                // gets only appendAfterText.
                Debug.LogWarning("text localized nnull cat:" + textSearch.CatName + " " + textSearch.Name);
            }

            optionalTextContainer.text = textLocalized?.getText() + appendAfterText;
        }
    }

    public void updateTextInContainerWrapperOwnLanguage()
    {
        // Falls back to the global settings. With neither, the label is left as it is.
        if (usedSettings == null && GlobalDataContainer.It != null)
        {
            usedSettings = GlobalDataContainer.It.mainSettings;
        }

        if (usedSettings == null)
        {
            return;
        }
        updateTextInContainerWrapper(usedSettings.language.selectedLanguage);
    }

    public void updateTextInContainerWrapper(int languageIndex)
    {
        if (textLocalized == null)
        {
            return;
        }
        if (optionalTextContainer != null && textLocalized != null)
        {
            optionalTextContainer.text = textLocalized.getText(languageIndex) + appendAfterText;
        }
    }

    public void updateTextObject(GameTextSingle newText, GoogleSheetDocumentLocalization docLoc)
    {
        textSearch = newText;
        updateText(docLoc);
    }

    public void updateTextObject(ObjectLocalizedText newText)
    {
        if (newText == null)
        {
            return;
        }

        textSearch = newText.textSearch;
        updateText();
    }

    public void updateTextObject(ObjectLocalizedText newText, GoogleSheetDocumentLocalization docLoc)
    {
        textSearch = newText.textSearch;
        updateText(docLoc);
    }

    public void updateText()
    {
        string searchName = textSearch.Name;
        string searchCat = textSearch.CatName;
        if (GlobalDataContainer.It != null)
        {
            // If the key is not found, textLocalized becomes null. If neither container exists,
            // the previous match is kept.
            textLocalized = GlobalDataContainer.It.gameTexts.getByNameInCategory(searchName, searchCat);
        }
        else
        {
            if (MainMenuController.instance != null)
            {
                textLocalized =
                    MainMenuController.instance.docLoc.getByNameInCategory(searchName, searchCat);
            }
        }

        // The label changes only when a match exists. A failed lookup leaves the old text on
        // screen.
        if (optionalTextContainer != null && textLocalized != null)
        {
            optionalTextContainer.text = textLocalized.getText() + appendAfterText;
        }
    }

    public void updateText(GoogleSheetDocumentLocalization docLoc)
    {
        string searchName = textSearch.Name;
        string searchCat = textSearch.CatName;
        textLocalized = docLoc.getByNameInCategory(searchName, searchCat);
        // A failed lookup has already cleared textLocalized, and the label is left unchanged.
        if (textLocalized == null)
        {
            return;
        }
        // These bool checks treat a missing settings object or label as a reason to skip the
        // write.
        if (usedSettings == null && GlobalDataContainer.It)
        {
            usedSettings = GlobalDataContainer.It.mainSettings;
        }

        if (optionalTextContainer && usedSettings)
        {
            optionalTextContainer.text = textLocalized.getText(usedSettings.language.selectedLanguage) + appendAfterText;
        }
    }

    public void updateTextWrapper()
    {
        updateText();
    }

    public void updateTextUseSelfDocLoc()
    {
        updateText(usedDocLoc);
    }

    /// <summary>
    /// Returns the default-language text, or an empty string when nothing is matched. The first
    /// call that finds a match re-runs updateText once, which can replace or clear textLocalized
    /// before it is read.
    /// </summary>
    public string getText()
    {
        if (!onceTriedUpdate && textLocalized != null)
        {
            updateText();
            onceTriedUpdate = true;
        }

        if (textLocalized != null)
        {
            var resultTxt = textLocalized.getText();
            if (resultTxt.Length <= 0 && !onceTriedUpdate)
            {
                updateText();
                if (textLocalized != null)
                {
                    resultTxt = textLocalized.getText();
                }

                onceTriedUpdate = true;
            }

            return resultTxt;
        }

        return "";
    }

    /// <summary>
    /// Unlike getText(), a missing match returns the literal "Error" instead of an empty string.
    /// </summary>
    public string getText(int langIndex)
    {
        if (textLocalized != null)
        {
            return textLocalized.getText(langIndex);
        }

        return "Error";
    }
}
