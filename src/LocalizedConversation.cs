/*
 * A serializable pair of a Dialogue System database and a conversation title used as the
 * localization key. GetConversation looks the key up. GetDescription turns the same lookup into a
 * status string that reports a missing database, key or conversation in red, or otherwise gives
 * the title. GetTextLocalized starts at the entry after the first, follows each entry's first
 * outgoing link and writes one rich-text line per entry. GetLinesCount counts that text's lines.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using PixelCrushers.DialogueSystem;

[Serializable]
public struct LocalizedConversation
{

    public DialogueDatabase dialogueDatabase;
    public string localizationKey;

    public Conversation GetConversation()
    {
        // An empty or null key returns null before the database is touched, and a null database
        // also yields null through the ?. lookup.
        if (String.IsNullOrEmpty(this.localizationKey))
        {
            return null;
        }

        return this.dialogueDatabase?.GetConversation(this.localizationKey);
    }

    public string GetDescription()
    {
        if (this.dialogueDatabase == null)
        {
            return "<size=14><color=red><b>Dialogue Database</b> is missing!</color></size>";
        }
        else if (String.IsNullOrEmpty(this.localizationKey))
        {
            return "<size=14><color=red><b>Localization Key</b> is missing!</color></size>";
        }

        var conversation = this.dialogueDatabase.GetConversation(this.localizationKey);

        if (conversation == null)
        {
            return "<size=14><color=red>Cannot find <b>Conversation <i>" + this.localizationKey + "</i></b> in <b>Dialogue Database!</b></color></size>";
        }

        var title = conversation.Title;

        // A conversation with an empty title is described as Untitled.
        if (String.IsNullOrEmpty(title))
        {
            return "Untitled";
        }

        return title;
    }

    public string GetTextLocalized()
    {
        string buffer = "";

        Conversation generalConversation = this.GetConversation();
        if (generalConversation == null)
        {
            return buffer;
        }

        // The first entry itself is never written: the walk starts at its first link's
        // destination, and with no first entry or no links the result is an empty string.
        var dialogueEntry = generalConversation.GetFirstDialogueEntry();
        if (dialogueEntry != null && dialogueEntry.outgoingLinks.Count > 0)
        {
            dialogueEntry = generalConversation.GetDialogueEntry(dialogueEntry.outgoingLinks[0].destinationDialogueID);
        } 
        else
        {
            dialogueEntry = null;
        }

        int writtenLinesCount = 0;
        // HashSet.Add returns false for an entry seen before, so a link cycle ends the loop
        // instead of repeating lines forever.
        var visitedEntries = new HashSet<DialogueEntry>();

        while (dialogueEntry != null && visitedEntries.Add(dialogueEntry))
        {
            // Newlines go only between lines, so three entries give two newlines and no trailing
            // one.
            if (writtenLinesCount > 0)
            {
                buffer += "\n";
            }

            writtenLinesCount += 1;

            var actor = this.dialogueDatabase.GetActor(dialogueEntry.ActorID);
            // Each line reads Name [mood]: text, with the name in blue when the actor is the
            // player.
            if (actor.IsPlayer)
            {
                buffer += "<b><size=14><color=blue>" + actor.Name + "</color></size> <i>[" + dialogueEntry.GetMood() + "]</i></b>: " + dialogueEntry.currentDialogueText;
            }
            else
            {
                buffer += "<b><size=14>" + actor.Name + " </size><i>[" + dialogueEntry.GetMood() + "]</i></b>: " + dialogueEntry.currentDialogueText;
            }

            if (dialogueEntry.outgoingLinks.Count == 0)
            {
                break;
            }

            // Only the first outgoing link is followed; any other branches are never written.
            dialogueEntry = generalConversation.GetDialogueEntry(dialogueEntry.outgoingLinks[0].destinationDialogueID);
        }

        return buffer;
    }

    public bool IsLocalized()
    {
        return this.GetConversation() != null;
    }

    public int GetLinesCount()
    {
        // Counting starts at 1, so empty text counts one line and text with two newlines counts
        // three.
        int linesCount = 1;
        var text = this.GetTextLocalized();

        for (int i = 0; i < text.Length; ++i)
        {
            if (text[i] == '\n')
            {
                linesCount += 1;
            }
        }

        return linesCount;
    }

}
