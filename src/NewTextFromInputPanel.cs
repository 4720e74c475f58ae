/*
 * Asks the player for a text, cleans it, and passes it to the listeners on onApplyEvent, or fires
 * onDenyEvent on cancel.
 */
using System;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Serializable so that string listeners can be wired in the inspector.
/// </summary>
[System.Serializable]
public class StringEvent : UnityEvent<string>{}

public class NewTextFromInputPanel : BaseComponentCacheBehaviour
{
    public string currentName = " ";

	public GameObject emptyString;
    public TMP_InputField inputNameField;
    public StringEvent onApplyEvent;
    public UnityEvent onDenyEvent;

    public System.Collections.Generic.List<ObjectLocalizedText> localizedTexts;


    protected virtual void Awake() {
        this.initLocalization();
    }

    public void initLocalization() {
        foreach (var item in localizedTexts) {
            item.registerEventStandalone();
        }
    }


    public void nameChanged(string changed)
    {
        this.currentName = changed;
        if (this.isNameValid())
        {
            this.emptyString.SetActive(false);
        }
    }

    public void onActive()
    {
        this.emptyString.SetActive(false);
        this.inputNameField.text = "";
        this.inputNameField.Select();
        this.inputNameField.ActivateInputField();
    }

    public void SetInputText(string value)
    {
        this.inputNameField.text = value;
    }

    private bool isNameValid()
    {
        // isNameValid rewrites currentName. Double quotes are dropped, the text is trimmed,
        // whitespace and the listed punctuation are removed, and the result is cut to 50
        // characters, e.g. My "Hell" #1! becomes MyHell1. Because nameChanged calls it,
        // currentName holds the cleaned text rather than the field's.
        var array = this.currentName.Split('\"');
        this.currentName = string.Join("", array);
        this.currentName = Regex.Replace(this.currentName.Trim(), @"(\s+|@|&|'|\(|\)|<|>|#|\\|\/|!|\$|%|\^|\*|-|=|\+|\.|,|\?|{|}|]|\[|\||:|;|)", string.Empty);
        if (this.currentName.Length > 0)
        {
            if (this.currentName.Length > 50)
            {
                this.currentName = this.currentName.Substring(0, 50);
            }

            return true;
        }

        return false;
    }

    public void applyClicked() {
        if (!isNameValid()) {
            // An empty result falls back to SAVE_ followed by day, month, year, hour and minute,
            // each unpadded and joined by underscores.
            this.currentName = "SAVE_" + DateTime.Now.Day + "_" + DateTime.Now.Month + "_" + DateTime.Now.Year + "_"
                + DateTime.Now.Hour + "_" + DateTime.Now.Minute;
        }

        this.onApplyEvent.Invoke(this.currentName);
    }

    public void denyClicked()
    {
        this.onDenyEvent.Invoke();
    }
}
