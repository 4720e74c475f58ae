using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// The goals list (ScenarioTasksController): the column "Goals" with its "Header" and the task view template "Task"
    /// (a "Category" row and an "Objective" row template, each with a "Label" and a "Check"), which the controller copies
    /// for each current task of the scenario; and the scenario's end popup "ScenarioEndPopUp", whose "Window" (shown when
    /// the scenario ends) holds its texts and the buttons "KeepPlaying", "NextScenario" and "MainMenu"; and the dialogues
    /// "ScenarioDialogues" with Bob's dialogue view "BobDialogue" (his line in "_content", the reply button
    /// "Responses/Response").
    /// </summary>
    public static partial class GameScene
    {
        static void BuildGoals()
        {
            var goals = Ui("Goals", hud, active: false);
            goals.gameObject.AddComponent<VerticalLayoutGroup>();
            var header = Localized(Label("Header", goals, "Goals")).gameObject;
            var task = Ui<ScenarioTaskView>("Task", goals);
            task.gameObject.AddComponent<VerticalLayoutGroup>();
            task.gameObject.AddComponent<AnimatedLayoutElement>();
            GoalRow<ScenarioTaskCategoryView>("Category", task.transform);
            GoalRow<ScenarioTaskObjectiveView>("Objective", task.transform);
            Set(goals.gameObject.AddComponent<ScenarioTasksController>(), ("_Header", header));
            goals.gameObject.SetActive(true);
        }

        static void BuildScenarioEnd()
        {
            var end = Ui<ScenarioEndPopUpController>("ScenarioEndPopUp", hud);
            var window = Ui("Window", end.transform);
            var formatting = Asset<TextFormattingSO>("TextFormatting");
            formatting.RubaFont = "<font=\"RUBA SDF\">";
            formatting.VerverineFont = "<font=\"Verveine-Regular-prop-numb SDF\">";
            Set(end, ("_scenarioParentToActivate", window), ("_formattingSO", formatting), ("_sceneLoaderSO", Assets.SceneLoader),
                ("_headerLocalization", Assets.Loc("ScenarioEnd", "Header", "Scenario completed")),
                ("_keepPlayingLocalization", Assets.Loc("ScenarioEnd", "KeepPlaying", "Keep playing")),
                ("_nextScenarioLocalization", Assets.Loc("ScenarioEnd", "NextScenario", "Next scenario")),
                ("_descriptionLocalization", Assets.Loc("ScenarioEnd", "Description", "You have finished chapter $NUMBER $NAME")));
            FillObject(end, window, nameof(ScenarioEndPopUpController), 1);
            Localized(Button("KeepPlaying", window, "Keep playing", end.HandleKeepPlayingButton));
            Localized(Button("NextScenario", window, "Next scenario", end.HandleNextScenarioButton));
            Localized(Button("MainMenu", window, "Main menu", end.HandleMainMenuButton));
        }

        static ScenarioDialoguesController BuildDialogues()
        {
            var dialogues = Ui("ScenarioDialogues", hud, active: false);
            var controller = dialogues.gameObject.AddComponent<ScenarioDialoguesController>();
            var view = Ui<ScenarioDialogueView>("BobDialogue", dialogues);
            var bob = new ActorData { name = "Bob", animator = Ui<Animator>("BobPortrait", view.transform), background = Ui<SpeechTextView>("BobName", view.transform) };
            Label("Name", bob.background.transform);
            var responses = Ui<ScenarioDialoguePlayerResponsesView>("Responses", view.transform);
            var reply = Ui<ScenarioDialoguePlayerResponseButtonView>("Response", responses.transform);
            reply.gameObject.AddComponent<Button>().targetGraphic = reply.gameObject.AddComponent<Image>();
            Set(view, ("_actors", new System.Collections.Generic.List<ActorData> { bob }),
                ("_responseText", Assets.Loc("Dialogues", "Response", "Continue", Label("Text", reply.transform))));
            Fill(view);
            dialogues.gameObject.SetActive(true);
            return controller;
        }

        static void GoalRow<T>(string name, Transform parent) where T : Component
        {
            var row = Ui<T>(name, parent);
            Label("Label", row.transform);
            Set(Image("Check", row.transform).gameObject.AddComponent<SwitchSpriteToggle>(), ("checkedSprite", BlankSprite), ("uncheckedSprite", BlankSprite));
        }
    }
}
