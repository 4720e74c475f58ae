/*
 * Keeps the credits panel's localized labels in sync with their texts. Awake resolves each entry
 * and writes it into its text container, and Show writes them again each time the panel opens.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the credits panel and the localized texts it shows.
/// </summary>
public class CreditsMenuControl : MonoBehaviour
{
    [SerializeField]
    private List<ObjectLocalizedText> localizedTexts = new List<ObjectLocalizedText>();
    public GameObject panel;

    void Awake() 
    {
        foreach (ObjectLocalizedText text in localizedTexts)
        {
            // Each entry is resolved from its own localization document before anything is copied
            // into the containers.
            text.updateTextUseSelfDocLoc();
        }
        updateTexts();
    }

    private void updateTexts()
    {
        foreach (ObjectLocalizedText text in localizedTexts)
        {
            // Entries without a text container are still resolved but never displayed.
            if (text.optionalTextContainer != null)
            {
                text.optionalTextContainer.text = text.getText();
            }
        }
    }

    public void Hide()
    {
        panel.SetActive(false);
    }

    internal void Show()
    {
        panel.SetActive(true);
        // Refreshing after activation shows texts that have changed since Awake.
        updateTexts();
    }
}
