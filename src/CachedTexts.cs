/*
 * Holds localized texts for diggable resources. It refreshes them all on init and on reInit, and
 * hands them out by position.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class CachedTexts : BaseObject
{
    public string[] namesToUse;

    public List<ObjectLocalizedText> diggableResourcesTexts;

    public override void init()
    {
        base.init();

        foreach (ObjectLocalizedText textObj in diggableResourcesTexts)
        {
            textObj.updateText();
        }
    }

    public void reInit()
    {
        foreach (ObjectLocalizedText textObj in diggableResourcesTexts)
        {
            textObj.updateText();
        }
    }

    /// <summary>
    /// Returns null for an index at or past the end of the list.
    /// </summary>
    public ObjectLocalizedText getByIndex(int index)
    {
        if(index >= diggableResourcesTexts.Count)
        {
            return null;
        }

        return diggableResourcesTexts[index];
    }
}
