/*
 * In Awake, registers each listed localized text through its standalone registration call.
 */
using System.Collections.Generic;
using UnityEngine;

public class TextForFullVersionButtonLoader : MonoBehaviour
{
    public List<ObjectLocalizedText> localizedTexts = new List<ObjectLocalizedText>();

    private void Awake()
    {
        foreach (ObjectLocalizedText localizedText in localizedTexts)
        {
            localizedText.registerEventStandalone();
        }
    }
}
