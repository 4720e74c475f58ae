// Stand-in for the Pixel Crushers Dialogue System (PixelCrushers.DialogueSystem): the dialogue database, its assets and their look-ups.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    /// <summary>The current language code of the dialogue texts; empty means the default language.</summary>
    public static class Localization
    {
        public static string language = string.Empty;
    }

    [Serializable]
    public class Field
    {
        public string title;
        public string value;

        public Field() { }

        public Field(string title, string value)
        {
            this.title = title;
            this.value = value;
        }

        internal static string LookupValue(List<Field> fields, string title) => fields.Find(f => f.title == title)?.value;

        internal static void SetValue(List<Field> fields, string title, string value)
        {
            var field = fields.Find(f => f.title == title);
            if (field == null)
                fields.Add(new Field(title, value));
            else
                field.value = value;
        }

        internal static bool LookupBool(List<Field> fields, string title)
            => bool.TryParse(LookupValue(fields, title), out bool result) && result;
    }

    /// <summary>An actor, item or conversation: an id and titled fields.</summary>
    [Serializable]
    public class Asset
    {
        public int id;
        public List<Field> fields = new List<Field>();

        public string Name
        {
            get => Field.LookupValue(fields, "Name");
            set => Field.SetValue(fields, "Name", value);
        }
    }

    [Serializable]
    public class Actor : Asset
    {
        public bool IsPlayer => Field.LookupBool(fields, "IsPlayer");
    }

    /// <summary>An item or, when its "Is Item" field is False, a quest.</summary>
    [Serializable]
    public class Item : Asset
    {
        public bool IsItem => Field.LookupValue(fields, "Is Item") != "False";
    }

    [Serializable]
    public class Link
    {
        public int destinationDialogueID;
    }

    [Serializable]
    public class DialogueEntry
    {
        public int id;
        public int conversationID;
        public List<Field> fields = new List<Field>();
        public List<Link> outgoingLinks = new List<Link>();

        public int ActorID => int.TryParse(Field.LookupValue(fields, "Actor"), out int actorID) ? actorID : 0;

        public string DialogueText => Field.LookupValue(fields, "Dialogue Text") ?? string.Empty;

        /// <summary>The text in Localization.language (a field titled with the language code), else the default Dialogue Text.</summary>
        public string currentDialogueText
        {
            get
            {
                string localized = string.IsNullOrEmpty(Localization.language) ? null : Field.LookupValue(fields, Localization.language);
                return string.IsNullOrEmpty(localized) ? DialogueText : localized;
            }
        }
    }

    [Serializable]
    public class Conversation : Asset
    {
        public List<DialogueEntry> dialogueEntries = new List<DialogueEntry>();

        public string Title => Field.LookupValue(fields, "Title");

        public DialogueEntry GetDialogueEntry(int dialogueEntryID) => dialogueEntries.Find(e => e.id == dialogueEntryID);

        public DialogueEntry GetFirstDialogueEntry() => dialogueEntries.Count > 0 ? dialogueEntries[0] : null;
    }

    public class DialogueDatabase : ScriptableObject
    {
        public List<Actor> actors = new List<Actor>();
        public List<Item> items = new List<Item>();
        public List<Conversation> conversations = new List<Conversation>();

        public Actor GetActor(int id) => actors.Find(a => a.id == id);

        public Item GetItem(string itemName) => items.Find(i => i.Name == itemName);

        public Conversation GetConversation(int conversationID) => conversations.Find(c => c.id == conversationID);

        public Conversation GetConversation(string conversationTitle) => conversations.Find(c => c.Title == conversationTitle);
    }
}
