using System.Collections.Generic;
using PixelCrushers.DialogueSystem;

namespace Host
{
    /// <summary>
    /// The main scenario's goals, one task after the other: dig out 20 dirt, then Bob's word on it (a dialogue the player
    /// answers), build a kitchen (after researching Cooking), collect 200 suffering. When the last is done its win action
    /// shows the scenario's end popup, and the scenario is completed.
    /// </summary>
    public static partial class Assets
    {
        static List<ScenarioElement> Goals(string scenario)
        {
            var dirt = SceneKit.Asset<ScenarioConditionCollectResources>(scenario + "_Dirt");
            dirt.resource = ResourceType.DIRT;
            dirt.value = 20;
            dirt.relative = true;
            dirt.localization = Item(scenario + "_DirtGoal", "Dig out 20 dirt");
            var kitchen = SceneKit.Asset<ScenarioConditionBuild>(scenario + "_Kitchen");
            kitchen.building = Kitchen;
            kitchen.value = 1;
            kitchen.localization = Item(scenario + "_KitchenGoal", "Build a kitchen");
            var suffering = SceneKit.Asset<ScenarioConditionCollectResources>(scenario + "_Suffering");
            suffering.resource = ResourceType.SUFFERING;
            suffering.value = 200;
            suffering.localization = Item(scenario + "_SufferingGoal", "Collect 200 suffering");
            var last = GoalTask(scenario + "_Task3", "Make them suffer", suffering);
            last.winAction = SceneKit.Asset<ScenarioAction_DisplayEndPopUp>(scenario + "_EndPopUp");
            return new List<ScenarioElement>
            {
                GoalTask(scenario + "_Task1", "The first dig", dirt),
                Dialogue(scenario + "_AfterDig", "Not bad for a start. Now feed them: research Cooking and build a kitchen.", "Yes, Bob."),
                GoalTask(scenario + "_Task2", "A proper meal", kitchen), last,
            };
        }

        static ScenarioTask GoalTask(string name, string title, params ScenarioCondition[] conditions)
        {
            var task = SceneKit.Asset<ScenarioTask>(name);
            task.localization = Item(name, title);
            task.winConditions = new List<ScenarioCondition>(conditions);
            task.looseConditions = new List<ScenarioTask.ScenarioLooseCondition>();
            return task;
        }
    
        /// <summary>
        /// A dialogue of the Dialogues database: its start entry, Bob's line and the player's reply (entries by id, each
        /// text under every language code); the actors are the player (1) and Bob (2).
        /// </summary>
        static ScenarioDialogue Dialogue(string name, string line, string reply)
        {
            if (Dialogues.actors.Count == 0)
            {
                Dialogues.actors.Add(DialogueActor(1, "Player", true));
                Dialogues.actors.Add(DialogueActor(2, "Bob", false));
            }
            var conversation = new Conversation { id = Dialogues.conversations.Count + 1 };
            conversation.fields.Add(new Field("Title", name));
            foreach (var (actor, text) in new[] { (1, ""), (2, line), (1, reply) })
            {
                var entry = new DialogueEntry { id = conversation.dialogueEntries.Count, conversationID = conversation.id };
                entry.fields.Add(new Field("Actor", actor.ToString()));
                entry.fields.Add(new Field("Mood", "NEUTRAL"));
                foreach (var code in Languages)
                    entry.fields.Add(new Field(code, InLanguage(code, text)));
                if (entry.id < 2)
                    entry.outgoingLinks.Add(new Link { destinationDialogueID = entry.id + 1 });
                conversation.dialogueEntries.Add(entry);
            }
            Dialogues.conversations.Add(conversation);
            var dialogue = SceneKit.Asset<ScenarioDialogue>(name);
            dialogue.localization = new LocalizedConversation { dialogueDatabase = Dialogues, localizationKey = name };
            return dialogue;
        }

        static Actor DialogueActor(int id, string name, bool player)
        {
            var actor = new Actor { id = id, Name = name };
            actor.fields.Add(new Field("IsPlayer", player.ToString()));
            foreach (var code in Languages)
                actor.fields.Add(new Field(code, name));
            return actor;
        }
    }
}
