/*
 * Registers each listed localized text for standalone language updates in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalizationList : MonoBehaviour
{
    public List<ObjectLocalizedText> localizedTexts = new List<ObjectLocalizedText>();

    void Awake()
    {
        foreach(ObjectLocalizedText text in localizedTexts)
        {
            text.registerEventStandalone();
        }
    }
}
