/*
 * Looks up a localized string in a Dialogue System database from a key phrase and a type. The two
 * are joined as "key/type" to select a conversation by title, then an entry by its dialogue text,
 * then a field by language code. The language is filled in on first use unless SetCurrentLanguage
 * has set it. A failure returns an explanatory message string rather than null.
 */
using PixelCrushers.DialogueSystem;
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "DialogueGetterSO")]
public class DialogueGetterSO : ScriptableObject
{
    [SerializeField] private DialogueDatabase _database;
    private string _currentLanguage = string.Empty;

    public void SetCurrentLanguage(string language)
    {
        _currentLanguage = language;
    }

    public string GetLocalizedText(string keyPhrase, string type)
    {
        CheckLanguage();

        string fullKeyPhrase = keyPhrase + "/" + type;

        //Find conversation ( as a whole list of entries;
        Conversation conversation = null;
        // All three lookups match by substring and keep the last match in list order, so
        // "menu/hover" also matches a title such as "mainmenu/hover2".
        foreach (Conversation c in _database.conversations.FindAll(x => x.Title.Contains(fullKeyPhrase)))
        {
            conversation = c;
        }

        if (conversation == null)
        {
            return "Dialogue getter could not find any matching conversations for phrase: " + fullKeyPhrase;
        }

        //look for entry of given type (normal or hover state of button
        DialogueEntry dialogueEntry = null;
        foreach (DialogueEntry entry in conversation.dialogueEntries.FindAll(x => x.DialogueText.Contains(type)))
        {
            dialogueEntry = entry;
        }

        if (dialogueEntry == null)
        {
            return "Dialogue getter found conversation, but couldn't find proper entry of given typeL: " + type;
        }

        //look for that entry, for given language
        Field field = null;
        foreach (Field dialogueField in dialogueEntry.fields.FindAll(x => x.title.Contains(_currentLanguage)))
        {
            field = dialogueField;
        }

        if (field == null)
        {
            return "Dialogue getter found entry, but coulnd't find proper field of given language: " + _currentLanguage;
        }

        return field.value;
    }

    void CheckLanguage()
    {
        // Fills the language only when none is set, so a value from SetCurrentLanguage is never
        // replaced here.
        if (string.IsNullOrWhiteSpace(_currentLanguage))
        {
            int language = GlobalDataContainer.It.mainSettings.language.selectedLanguage;
            _currentLanguage = ConvertIntLanguageToStringLanguage(language);
        }
    }

    string ConvertIntLanguageToStringLanguage(int languageIndex)
    {
        return "pl";
    }

}
