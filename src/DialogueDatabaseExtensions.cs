/*
 * Adds extension methods to the Pixel Crushers Dialogue System database and its entries. Actor
 * helpers rebuild or extend the actor list, with IDs derived from the highest existing one. Lookup
 * helpers return names, assets by list position, or field values by exact title, and
 * GetTextLocalized picks the field named after the current language code. IsPlayerDialogue decides
 * whether an entry is spoken by a player actor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public static class DialogueDatabaseExtensions
{
    public static void ClearActors(this PixelCrushers.DialogueSystem.DialogueDatabase db)
    {
        db.actors.Clear();
    }

    /// <summary>
    /// Clears first, so the new actors are numbered from 1 in argument order, e.g. ("A", "B") gives
    /// IDs 1 and 2.
    /// </summary>
    public static void SetActors(this PixelCrushers.DialogueSystem.DialogueDatabase db, params string[] actors)
    {
        db.ClearActors();
        db.AddActors(actors);
    }

    public static void AddActors(this PixelCrushers.DialogueSystem.DialogueDatabase db, params string[] actors)
    {
        for (int i = 0, imax = actors.Length; i < imax; i++)
        {
            db.AddActor(actors[i]);
        }
    }

    /// <summary>
    /// Each call computes the next ID from the list as it stands, so adding the same name twice
    /// yields two actors with different IDs.
    /// </summary>
    public static void AddActor(this PixelCrushers.DialogueSystem.DialogueDatabase db, string name)
    {
        var actor = new PixelCrushers.DialogueSystem.Actor
        {
            fields = new List<PixelCrushers.DialogueSystem.Field>(),
            Name = name,
            id = db.GetNextActorId()
        };

        db.actors.Add(actor);
    }

    public static List<string> GetItemNames(this PixelCrushers.DialogueSystem.DialogueDatabase dialogueDatabase)
    {
        var itemNames = new List<string>();

        foreach (var item in dialogueDatabase.items)
        {
            if (item.IsItem)
            {
                itemNames.Add(item.Name);
            }
        }

        return itemNames;
    }

    /// <summary>
    /// Indexes the list by position rather than by the item's id field; an out-of-range index
    /// throws.
    /// </summary>
    public static PixelCrushers.DialogueSystem.Item GetItem(this PixelCrushers.DialogueSystem.DialogueDatabase dialogueDatabase, int itemId)
    {
        return dialogueDatabase.items[itemId];
    }

    public static List<string> GetConversationNames(this PixelCrushers.DialogueSystem.DialogueDatabase dialogueDatabase)
    {
        var conversationNames = new List<string>();

        foreach (var item in dialogueDatabase.conversations)
        {
            conversationNames.Add(item.Title);
        }

        return conversationNames;
    }

    public static PixelCrushers.DialogueSystem.Conversation GetConversation(this PixelCrushers.DialogueSystem.DialogueDatabase dialogueDatabase, int conversationId)
    {
        return dialogueDatabase.conversations[conversationId];
    }

    /// <summary>
    /// Returns one more than the highest actor ID, or 1 for an empty list; e.g. IDs 3 and 7 give 8.
    /// Gaps below the highest ID are not reused.
    /// </summary>
    public static int GetNextActorId(this PixelCrushers.DialogueSystem.DialogueDatabase dialogueDatabase)
    {
        int nextId = 1;

        foreach (var other in dialogueDatabase.actors)
        {
            nextId = Mathf.Max(other.id + 1, nextId);
        }

        return nextId;
    }

    public static int GetNextItemId(this PixelCrushers.DialogueSystem.DialogueDatabase dialogueDatabase)
    {
        int nextId = 1;

        foreach (var other in dialogueDatabase.items)
        {
            nextId = Mathf.Max(other.id + 1, nextId);
        }

        return nextId;
    }

    public static int GetNextConversationId(this PixelCrushers.DialogueSystem.DialogueDatabase dialogueDatabase)
    {
        int nextId = 1;

        foreach (var other in dialogueDatabase.conversations)
        {
            nextId = Mathf.Max(other.id + 1, nextId);
        }

        return nextId;
    }

    public static string GetFieldValue(this PixelCrushers.DialogueSystem.Asset asset, string fieldTitle)
    {
        // Matches the title exactly and case-sensitively, and returns the first matching field's
        // value, or null when no field matches.
        var field = asset.fields.Find(aField => aField.title.Equals(fieldTitle));

        return field?.value;
    }

    public static string GetFieldValue(this PixelCrushers.DialogueSystem.DialogueEntry dialogueEntry, string fieldTitle)
    {
        var field = dialogueEntry.fields.Find(aField => aField.title.Equals(fieldTitle));

        return field?.value;
    }

    public static string GetMood(this PixelCrushers.DialogueSystem.DialogueEntry dialogueEntry)
    {
        return dialogueEntry.GetFieldValue("Mood");
    }

    public static string GetTextLocalized(this PixelCrushers.DialogueSystem.DialogueEntry entry)
    {
        return entry.GetFieldValue(GlobalDataContainer.It.mainSettings.language.selectedLanguageCode);
    }

    public static bool IsPlayerDialogue(this PixelCrushers.DialogueSystem.DialogueDatabase dialogueDatabase, PixelCrushers.DialogueSystem.DialogueEntry entry)
    {
        // When the entry's actor ID is not in the database, the result falls back to actor 5's
        // player flag.
        if (dialogueDatabase.GetActor(entry.ActorID) != null)
            return dialogueDatabase.GetActor(entry.ActorID).IsPlayer;

        return dialogueDatabase.GetActor(5).IsPlayer;
    }
}
