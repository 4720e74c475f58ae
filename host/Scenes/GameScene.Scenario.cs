/*
 * Builds the panels for a scenario's end and for game over, and the monument card together with
 * the prologue's statue. BuildScenarioParts lists one win panel per tutorial plus one for the
 * prologue, found by its scenario name, then runs BuildGameOver and BuildStatue. The panels start
 * inactive, and their button captions start empty until the localized texts fill them. BuildStatue
 * checks the current scenario name to decide whether the monument card's button starts the
 * monument or raises the prologue's statue.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using ZalvaTor.Utilities;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// What the scenarios' ends and the game over show: "ScenarioWinScreen", which on a scenario's end shows that
    /// scenario's panel ("TutorialEnd" for each tutorial with "PlayPrologue", "Close" and "MainMenu"; "PrologueEnd" for
    /// the prologue, whose "Continue" or 5 s open its "PrologueEndPopup" with "FullVersion", "Close" and "MainMenu");
    /// "GameOverScreen" ("StartAgain", "MainMenu"), which GameOverController shows once every sinner is in limbo; and the
    /// prologue's statue (PrologScenarioFigureController), which only the prologue's scene holds: there the monument's card's
    /// button ("startPauseButton") raises it through its phases, elsewhere it starts the monument's upgrade.
    /// </summary>
    public static partial class GameScene
    {
        static void BuildScenarioParts()
        {
            var win = Ui<ScenarioWinScreen>("ScenarioWinScreen", hud);
            win.data = new List<ScenarioWinScreenData>();
            foreach (var tutorial in Assets.Tutorials)
                win.data.Add(new ScenarioWinScreenData { scenario = tutorial, panel = TutorialEndPanel(win.transform) });
            // List.Find returns null when no scenario has this name, which leaves that entry's
            // scenario null.
            win.data.Add(new ScenarioWinScreenData { scenario = Assets.Scenarios.scenarios.Find(s => s.name == "ScenarioData_Prolog"), panel = PrologueEndPanel(win.transform) });
            BuildGameOver();
            BuildStatue();
        }

        static GameObject TutorialEndPanel(Transform parent)
        {
            var end = Ui<TutorialEnd>("TutorialEnd", parent, active: false);
            var window = Ui("Window", end.transform);
            Set(end, ("animator", window));
            // The button captions start empty; these localized texts write them.
            end.localizedTexts = new List<ObjectLocalizedText>
            {
                Assets.Loc("TutorialEnd", "Header", "Tutorial completed", Label("Header", window)),
                Assets.Loc("TutorialEnd", "Text", "You know the ropes. The prologue tells how Hell began.", Label("Text", window)),
                Assets.Loc("TutorialEnd", "PlayPrologue", "Play the prologue", Button("PlayPrologue", window, "", end.PlayPrologueClickHandler).GetComponentInChildren<TMPro.TextMeshProUGUI>()),
                Assets.Loc("TutorialEnd", "Close", "Keep playing", Button("Close", window, "", end.CloseClickHandler).GetComponentInChildren<TMPro.TextMeshProUGUI>()),
                Assets.Loc("TutorialEnd", "MainMenu", "Main menu", Button("MainMenu", window, "", end.BackToMenuClickHandler).GetComponentInChildren<TMPro.TextMeshProUGUI>()),
            };
            return end.gameObject;
        }

        static GameObject PrologueEndPanel(Transform parent)
        {
            var end = Ui<PrologueEnd>("PrologueEnd", parent, active: false);
            var window = Ui("Window", end.transform);
            end.localizedTexts = new List<ObjectLocalizedText>
            {
                Assets.Loc("PrologueEnd", "Header", "The prologue is over", Label("Header", window)),
                Assets.Loc("PrologueEnd", "Continue", "Continue", Button("Continue", window, "", end.onClickEnd).GetComponentInChildren<TMPro.TextMeshProUGUI>()),
            };
            // The popup of the scenario's end, its texts as the end popup writes them; the same one for every language.
            var popup = Ui<PrologueEndPopup>("PrologueEndPopup", end.transform, active: false);
            var texts = Ui("Animation", popup.transform, active: false);
            // The search includes inactive children, so the scenario end popup must already be in
            // hud when this runs.
            var endPopup = hud.GetComponentInChildren<ScenarioEndPopUpController>(true);
            Set(popup, ("_popupController", endPopup), ("_animationElements", texts),
                ("_descriptionNumberText", Label("Number", texts)), ("_descriptionTitleText", Label("Title", texts)));
            Localized(Button("FullVersion", popup.transform, "Get the full game", end.onLinkClick));
            Localized(Button("Close", popup.transform, "Close", end.hidePopup));
            Localized(Button("MainMenu", popup.transform, "Main menu", endPopup.HandleMainMenuButton));
            // The listener that opens the popup is handed to the panel as actionsOnShow2.
            var showPopup = new UnityEvent();
            showPopup.AddListener(end.showPopup);
            Set(end, ("animator", window), ("actionsOnShow2", showPopup),
                ("popups", Enumerable.Repeat(popup.gameObject, System.Enum.GetValues(typeof(GameSettings.languages)).Length).ToArray()));
            return end.gameObject;
        }

        static void BuildGameOver()
        {
            var screen = Ui<GameOverScreen>("GameOverScreen", hud, active: false);
            // The first tutorial goes to _tutorialScenario, so an empty Tutorials list throws
            // here.
            Set(screen, ("hellSettings", Assets.Settings), ("languageChangedEvent", Assets.Language.languageChangedEvent), ("_tutorialScenario", Assets.Tutorials[0]));
            screen.startAgainButton = Button("StartAgain", screen.transform, "", screen.startAgain);
            screen.mainMenuButton = Button("MainMenu", screen.transform, "", screen.returnToMainMenu);
            screen.localizedTexts = new List<ObjectLocalizedText>
            {
                Assets.Loc("GameOver", "Header", "Game over", Label("Header", screen.transform)),
                Assets.Loc("GameOver", "NoSinners", "Every sinner is in limbo", Label("Reason", screen.transform)),
                Assets.Loc("GameOver", "StartAgain", "Start again", screen.startAgainButton.GetComponentInChildren<TMPro.TextMeshProUGUI>()),
                Assets.Loc("GameOver", "MainMenu", "Main menu", screen.mainMenuButton.GetComponentInChildren<TMPro.TextMeshProUGUI>()),
            };
            // Registered on gdc so that other parts can reach the screen.
            gdc.GameOverScreen = screen;
            var onTrue = new UnityEvent();
            onTrue.AddListener(screen.showScreen);
            // The controller checks one requirement, NoSimsRequirement, and its OnTrue event shows
            // the screen.
            Set(Add<GameOverController>("GameOverController"), ("_requirements", new List<GameOverRequirement> { Asset<NoSimRequirement>("NoSimsRequirement") }), ("OnTrue", onTrue));
        }

        /// <summary>The monument's card (the selection shows it for a monument), and in the prologue the statue's controller, which its button raises.</summary>
        static void BuildStatue()
        {
            // The monument card already exists inside the construction panel; here it gets its
            // role and joins allPanels.
            var card = gdc.selectionPanelsCtrl.constructionPanel.monumentPanel;
            card.role = BaseConstruction.BuildingRole.MONUMENT;
            gdc.selectionPanelsCtrl.constructionPanel.allPanels.Add(card);
            // Its rows (the cost, the time) and a cost slot, and its texts' words.
            var visual = card.visual.transform;
            var cost = Ui("CostSlot0", visual);
            Set(card, ("infoRows", new List<GameObject> { Ui("CostRow", visual).gameObject, Ui("TimeRow", visual).gameObject }),
                ("resourcesNeedSlot", new List<GameObject> { cost.gameObject }), ("costsTexts", new List<TMPro.TextMeshProUGUI> { Label("Cost", cost) }),
                ("costsSpriteSlots", new List<UnityEngine.UI.Image> { Image("Icon", cost) }));
            // Each localization keeps the text container the card already had.
            card.buttonLabelLocalization = Assets.Loc("MonumentCard", "Upgrade", "Upgrade", card.buttonLabelLocalization.optionalTextContainer);
            card.headerLocalization = Assets.Loc("MonumentCard", "Header", "Monument", card.headerLocalization.optionalTextContainer);
            card.descriptionLocalization = Assets.Loc("MonumentCard", "Description", "A monument to the Lord of Hell", card.descriptionLocalization.optionalTextContainer);
            card.timerTextLocalization = Assets.Loc("MonumentCard", "Timer", "Time", card.timerTextLocalization.optionalTextContainer);
            card.sufferingCostTextLocalization = Assets.Loc("MonumentCard", "Cost", "Cost", card.sufferingCostTextLocalization.optionalTextContainer);
            // The button is read by field name and cast to Button.
            var start = (UnityEngine.UI.Button)Get(card, "startPauseButton");
            // Outside the prologue, the button starts the monument and no statue is built.
            if (Assets.Settings.scenarioName != "ScenarioData_Prolog")
            {
                start.onClick.AddListener(card.startMonument);
                return;
            }
            // Only the prologue builds the statue, and there the card's button raises it instead
            // of starting the monument.
            var statue = Ctrl<PrologScenarioFigureController>("PrologueStatue", OrderScenario + 1);
            statue.settings = Assets.StatueSettings;
            statue.resourcesControl = Assets.ResourcesData;
            statue.resourcesController = gdc.resourcesControl;
            start.onClick.AddListener(statue.UpgradeMonument);
        }
    }
}
