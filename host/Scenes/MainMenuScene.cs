/*
 * Builds the main menu scene from code: a camera and canvas, the scenario lists, a
 * MainMenuController with its main buttons, then every panel through one helper each, and finally
 * hands all built parts to the controller's fields. Two static fields tie the steps together:
 * `menu` is captured by button callbacks and assigned into panels, and `menuTexts` gathers each
 * caption made through the local Button and Text helpers. Both must be set before any helper runs.
 * Some panels need others first: difficulty before scenarios, and the delete panel before the load
 * panel whose Delete buttons capture it.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// "MainMenu": MainMenuController with its buttons (Continue, New game, New career, Load game, Settings, Credits, Quit) and the
    /// panels they open: the game mode choice (tutorial, scenario, architect mode), the tutorials, the scenario tiles,
    /// the difficulty choice, the saved games list, the new career name, settings and credits.
    /// </summary>
    public static partial class MainMenuScene
    {
        /// <summary>
        /// Localization category for every caption registered through the local Button and Text
        /// helpers.
        /// </summary>
        const string Cat = "MainMenu";
        /// <summary>
        /// Assigned near the start of Build. BuildCareer and the architect and artbook builders
        /// store it directly, so they only work after that assignment.
        /// </summary>
        static MainMenuController menu;
        /// <summary>
        /// A fresh list on each Build; it ends up as menu.menuButtonTexts. It must exist before the
        /// first Button or Text call, because both add to it.
        /// </summary>
        static List<ObjectLocalizedText> menuTexts;

        public static void Build()
        {
            SceneKit.MainCamera();
            var canvas = SceneKit.Canvas();
            var settings = Assets.Settings;
            // The same scenario lists that GameScene.Build gives its own ScenariosInitializer.
            var scenarios = SceneKit.Add<ScenariosInitializer>("ScenariosInitializer");
            SceneKit.Set(scenarios, ("_List", Assets.Scenarios), ("_MenuList", Assets.MenuScenarios));

            menu = SceneKit.Add<MainMenuController>("MainMenuController");
            menuTexts = new List<ObjectLocalizedText>();
            var buttons = SceneKit.Ui("MainMenu", canvas);
            // State wraps the buttons whose look the controller switches, and those ButtonStates
            // go to menu fields further down. New game has no such field, so it stays a bare
            // button. Each callback reads `menu` only when clicked.
            var resume = State(Button("Continue", buttons, "Continue", () => menu.resumeClicked()));
            Button("NewGame", buttons, "New game", () => menu.startNewGame());
            var newCareer = State(Button("NewCareer", buttons, "New career", () => menu.newCareerClicked()));
            var loadGame = State(Button("LoadGame", buttons, "Load game", () => menu.loadGameClicked()));
            var settingsButton = State(Button("Settings", buttons, "Settings", () => menu.settingsClicked()));
            var creditsButton = State(Button("Credits", buttons, "Credits", () => menu.creditsClicked()));
            var quit = State(Button("Quit", buttons, "Quit", () => menu.quitClicked()));

            // The game mode choice that New game opens.
            var modes = SceneKit.Add<SelectGameModePopup>("SelectGameModePopup", canvas);
            // The popup's object stays active while its View starts hidden; the popup receives the
            // view as _View and shows it itself.
            var modesView = SceneKit.Ui("View", modes.transform, active: false);
            Text("Header", modesView, "Choose a game mode");
            var tutorialButton = State(Button("Tutorial", modesView, "Tutorial", () => modes.PlayTutorial()));
            var scenarioButton = State(Button("Scenario", modesView, "Scenario", () => modes.PlayScenario()));
            Button("Architect", modesView, "Architect mode", () => modes.PlayArchitect());
            Button("Close", modesView, "Back", () => modes.Close());
            SceneKit.Set(modes, ("_MainMenu", menu), ("_View", modesView.gameObject));

            // Built first because BuildScenarios takes the difficulty popup as an argument.
            var difficulty = BuildDifficulty(canvas);
            var career = BuildCareer(canvas);
            // The delete panel is only created here. The load panel's Delete buttons capture it
            // next, and BuildDeletePanel then fills it in and points it back at the load panel, so
            // the two refer to each other.
            var deletePanel = SceneKit.Ui<YesOrNoDeleteSavePanel>("YesOrNoDeleteSave", canvas, active: false);
            var loadPanel = BuildLoadPanel(canvas, deletePanel);
            BuildDeletePanel(deletePanel, loadPanel);
            var tutorials = BuildTutorials(canvas);
            var scenariosPanel = BuildScenarios(canvas, difficulty);
            // The prologue info goes under the scenarios panel, so it appears with the scenario
            // choice.
            BuildPrologue(canvas, scenariosPanel.transform);
            // The save and back callbacks read menu.settings only when invoked, so its assignment
            // further down is in place by then. The Yes and No callbacks use the local
            // settingsButton directly.
            var settingsPanel = BuildSettings(canvas, p => p.SaveAndExitWithColor(menu.settings), p => p.ShowOrNotWannaSaveChangedSettingsPanel(menu.settings),
                p => p.SaveAndExit(settingsButton), p => p.Hide(settingsButton));

            var credits = SceneKit.Add<CreditsMenuControl>("Credits", canvas);
            var creditsView = SceneKit.Ui("Panel", credits.transform, active: false);
            // Both texts are registered under the "Credits" category, not the menu's, so they do
            // not join menuTexts.
            var creditsTexts = new List<ObjectLocalizedText>
            {
                Assets.Loc("Credits", "Header", "Credits", Label("Header", creditsView, "")),
                Assets.Loc("Credits", "Team", "Made by the game's team", Label("Team", creditsView, "")),
            };
            Button("Close", creditsView, "Close", () => menu.creditsClicked());
            // ToList gives the panel a new list, but it holds the same ObjectLocalizedText
            // objects, so the loop below still sets usedDocLoc on the texts the panel uses.
            SceneKit.Set(credits, ("localizedTexts", creditsTexts.ToList()), ("panel", creditsView.gameObject));
            foreach (var text in creditsTexts)
                text.usedDocLoc = Assets.Texts;

            var music = SceneKit.Add<MusicPlayer>("MusicPlayer");
            music.playedPlace = MusicPlayer.MusicPlayerPlace.MENU;
            // Playlist makes a one-track series. The default playlist asset gets the same series,
            // so both settings of the player lead to the menu track.
            music.menuPlaylist = Playlist("MenuMusic");
            music.defaultPlaylist = SceneKit.Asset<MusicPlaylistByScenario>("DefaultPlaylist");
            music.defaultPlaylist.playlist = music.menuPlaylist;

            var sandbox = SceneKit.Add<SandboxRandomMapLoader>("SandboxRandomMapLoader");
            SceneKit.Set(sandbox, ("scenariosListConfig", Assets.Scenarios), ("sandboxRandomMaps", Assets.SandboxMaps),
                ("hellSettings", settings), ("languageChangedEvent", settings.language.languageChangedEvent));
            // Built after the sandbox loader, though it reads Assets.SandboxMaps directly rather
            // than the loader.
            var architect = BuildArchitect(canvas);

            // The career panel's only Toggle is "ShowTutorial" from BuildCareer. The true argument
            // also searches inactive objects, which is needed because the panel starts inactive.
            var tutorialToggle = career.GetComponentInChildren<Toggle>(true);
            // The controller receives the Continue button both as its Button, here, and as its
            // ButtonState (menu.resume) below.
            SceneKit.Set(menu, ("architectModeMaps", Assets.SandboxMaps.SandboxRandomMaps.ToList()), ("_continueButton", resume.GetComponent<Button>()));
            menu.hellSettings = menu.gameSettings = settings;
            menu.toggle = tutorialToggle;
            menu.resume = resume;
            menu.newCareer = newCareer;
            menu.loadGame = loadGame;
            menu.chooseTutorial = tutorialButton;
            menu.scenarios = scenarioButton;
            menu.settings = settingsButton;
            menu.credits = creditsButton;
            menu.quit = quit;
            menu.data = Assets.MenuData;
            menu.languageChangedEvent = settings.language.languageChangedEvent;
            menu.docLoc = Assets.Texts;
            menu.menuButtonTexts = menuTexts;
            menu.creditsTexts = new List<ObjectLocalizedText>();
            menu.difficultyPopup = difficulty;
            // One panel fills both delete-confirmation fields.
            menu.yesNoDeleteSavePanel = menu.yesOrNoDelete = deletePanel;
            menu.yesOrNoSaveSettings = settingsPanel.yesOrNoSaveSettings;
            menu.careerPanel = career;
            menu.loadPanel = loadPanel;
            menu.tutorialsPanel = tutorials;
            menu.scenariosPanel = scenariosPanel;
            menu.settingsPanel = settingsPanel;
            menu.creditsPanel = credits;
            menu.musicPlayer = music;
            menu.selectGameModePopup = modes;
            menu.architectModePopup = architect;
            menu.sandboxRandomMapLoader = sandbox;
            // The toggle's new value is dropped; clickedToggle is called on every change.
            tutorialToggle.onValueChanged.AddListener(_ => menu.clickedToggle());
            // Adds the localization tools' object on each Build. The spreadsheet assets are set up
            // only on the first call.
            LocalizationTools.Build();
        }

        /// <summary>
        /// Registers the caption under Cat, keyed by parent name plus button name. For example,
        /// "Continue" under "MainMenu" becomes key "MainMenuContinue" with default words
        /// "Continue". Buttons named alike under differently named parents get different keys.
        /// </summary>
        static Button Button(string name, Transform parent, string caption, UnityEngine.Events.UnityAction onClick)
        {
            var button = SceneKit.Button(name, parent, caption, onClick);
            // The true argument finds the caption even when the button sits inside an inactive
            // panel.
            menuTexts.Add(Assets.Loc(Cat, parent.name + name, caption, button.GetComponentInChildren<TextMeshProUGUI>(true)));
            return button;
        }

        /// <summary>
        /// A plain label that is not registered. Used where the owning component is given its own
        /// localized text or fills the label itself.
        /// </summary>
        static TextMeshProUGUI Label(string name, Transform parent, string text) => SceneKit.Label(name, parent, text);

        /// <summary>A label of fixed words, which follow the language among the menu's texts.</summary>
        static TextMeshProUGUI Text(string name, Transform parent, string words)
        {
            // The key follows the same rule as Button's: "Header" under "View" becomes key
            // "ViewHeader" in category "MainMenu".
            var label = Label(name, parent, words);
            menuTexts.Add(Assets.Loc(Cat, parent.name + name, words, label));
            return label;
        }

        /// <summary>The on/off look of a menu button.</summary>
        static ButtonState State(Button button)
        {
            // Both sprites are the same blank sprite, so on and off can differ only through what
            // ButtonState does with the label and image.
            var state = button.gameObject.AddComponent<ButtonState>();
            state.image = button.image;
            state.onSprite = state.offSprite = SceneKit.BlankSprite;
            state.label = button.GetComponentInChildren<TextMeshProUGUI>(true);
            return state;
        }

        static AudioSeries Playlist(string name)
        {
            // Two assets are created: the series named `name` and its single track named name +
            // "Track".
            var series = SceneKit.Asset<AudioSeries>(name);
            var track = SceneKit.Asset<AudioObject>(name + "Track");
            track.clip = SceneKit.Sound(name, 120);
            series.audioSeries.Add(track);
            return series;
        }

        /// <summary>
        /// Builds three level buttons with hover descriptions. The level buttons use
        /// SceneKit.Button, so their captions go to the popup's _labelTranslations, not to
        /// menuTexts. Only Close uses the local Button and joins menuTexts.
        /// </summary>
        static DifficultyPopup BuildDifficulty(Transform canvas)
        {
            var popup = SceneKit.Ui<DifficultyPopup>("DifficultyPopup", canvas, active: false);
            var texts = new List<ObjectLocalizedText> { Assets.Loc("Difficulty", "Header", "Choose the difficulty", Label("Header", popup.transform, "")) };
            string[] names = { "Heaven", "Hell", "Inferno" };
            // A level's description shows while the pointer is over its button: three traits and a summary.
            string[] descriptions =
            {
                "Plenty of sinners. Patient devils. Cheap buildings. A calm start",
                "Steady sinners. Demanding devils. Fair prices. Hell as it is",
                "Few sinners. Furious devils. Costly buildings. Only for the damned",
            };
            // The names, descriptions, shows and hides arrays are read by the same index, so their
            // order must match: 0 Heaven, 1 Hell, 2 Inferno.
            var levels = popup.gameObject.AddComponent<DifficultyLevelsControl>();
            var shows = new UnityEngine.Events.UnityAction[] { levels.ShowHeaven, levels.ShowHell, levels.ShowInferno };
            var hides = new UnityEngine.Events.UnityAction[] { levels.HideHeaven, levels.HideHell, levels.HideInferno };
            for (int i = 0; i < names.Length; i++)
            {
                // The copy is needed because a for loop's variable is shared by every lambda.
                // Without it, each button would pass 3, the value after the loop, to
                // ChooseDifficulty.
                int level = i;
                var button = SceneKit.Button(names[i], popup.transform, names[i], () => popup.ChooseDifficulty(level));
                // The key is the level name itself, for example "Hell" in category "Difficulty".
                texts.Add(Assets.Loc("Difficulty", names[i], names[i], button.GetComponentInChildren<TextMeshProUGUI>(true)));
                var description = SceneKit.Ui<DifficultyLevel>(names[i] + "Description", popup.transform, active: false);
                // Every line of a description starts empty. The description's words go in as
                // difficultyText, keyed for example "InfernoDescription".
                SceneKit.Set(description, ("firstLine", Label("FirstLine", description.transform, "")), ("secondLine", Label("SecondLine", description.transform, "")),
                    ("thirdLine", Label("ThirdLine", description.transform, "")), ("summary", Label("Summary", description.transform, "")),
                    ("languageChangedEvent", Assets.Language.languageChangedEvent), ("docLoc", Assets.Texts), ("gameSettings", Assets.Settings),
                    ("difficultyText", Assets.Loc("Difficulty", names[i] + "Description", descriptions[i])));
                // Sets the control's field named after the level in lower case: "heaven", "hell"
                // or "inferno".
                SceneKit.Set(levels, (names[i].ToLowerInvariant(), description));
                // On is GameScene's event-trigger helper; here it shows the hovered level's
                // description and hides it when the pointer leaves.
                GameScene.On(button, UnityEngine.EventSystems.EventTriggerType.PointerEnter, shows[i]);
                GameScene.On(button, UnityEngine.EventSystems.EventTriggerType.PointerExit, hides[i]);
            }
            Button("Close", popup.transform, "Back", popup.Hide);
            SceneKit.Set(popup, ("_labelTranslations", texts));
            return popup;
        }

        /// <summary>
        /// career.mainMenu is assigned straight from `menu`, so this must run after menu is created
        /// in Build.
        /// </summary>
        static NewCareerPanel BuildCareer(Transform canvas)
        {
            var career = SceneKit.Ui<NewCareerPanel>("NewCareerPanel", canvas, active: false);
            Text("Header", career.transform, "Name your Hell");
            var field = SceneKit.Ui<TMP_InputField>("HellName", career.transform);
            field.onValueChanged.AddListener(career.hellNameChanged);
            // The Text's label object is handed over as career.emptyString; the panel decides when
            // to show it.
            var empty = Text("EmptyName", career.transform, "Give your Hell a name").gameObject;
            var toggle = SceneKit.Ui<Toggle>("ShowTutorial", career.transform);
            Text("Label", toggle.transform, "Show the tutorial");
            // Apply and Back call the panel's own handlers. Their captions join the menu's texts
            // under keys "NewCareerPanelApply" and "NewCareerPanelBack".
            Button("Apply", career.transform, "Start", career.applyClicked);
            Button("Back", career.transform, "Back", career.declineClicked);
            career.mainMenu = menu;
            career.emptyString = empty;
            career.inputNameField = field;
            return career;
        }

        static LoadMenuControl BuildLoadPanel(Transform canvas, YesOrNoDeleteSavePanel deletePanel)
        {
            // Builds one element per save slot, each with an own delete flow. A slot's element
            // index is the slot number passed to both elementClicked and the delete panel.
            var panel = SceneKit.Ui<LoadMenuControl>("LoadGamePanel", canvas, active: false);
            var header = SceneKit.Ui("Header", panel.transform);
            panel.loadMenuTexts = new List<ObjectLocalizedText> { Assets.Loc("LoadGame", "Header", "Load game", Label("Text", header, "")) };
            // One element a save slot of the pause menu: a save's slot number is its element's index.
            var elements = new LoadGameElement[GameScene.SaveSlots];
            for (int i = 0; i < elements.Length; i++)
            {
                // Copy of the loop index, for the same reason as in BuildDifficulty: both lambdas
                // below must keep their own slot.
                int slot = i;
                // Object names count from 1 ("Slot1" for index 0), while the callbacks get the
                // zero-based slot. The null caption gives the button no label words.
                var button = SceneKit.Button("Slot" + (i + 1), panel.transform, null, () => panel.elementClicked(slot));
                var e = elements[i] = button.gameObject.AddComponent<LoadGameElement>();
                e.loadScreen = button.image;
                e.nameSave = Label("Name", button.transform, "");
                e.playTime = Label("PlayTime", button.transform, "");
                e.date = Label("Date", button.transform, "");
                e.emptyLabel = Label("Empty", button.transform, "");
                e.previewImage = SceneKit.Image("Preview", button.transform);
                // The order matters: the delete panel first learns which slot to delete and that
                // the request comes from the load panel, and only then is shown.
                e.clearSaveButton = Button("Delete", button.transform, "Delete", () =>
                {
                    deletePanel.InitIndexOfElementToDelete(slot);
                    deletePanel.SetLoadingFromLoadingControl();
                    deletePanel.ActivateDeleteSavePanel();
                }).gameObject;
                // The two texts are tied to the element's labels, so they follow the language like
                // the other localized texts.
                e.playingTimeLocalizedText = Assets.Loc("LoadGame", "PlayingTime", "Playing time: ", e.playTime);
                e.emptyLabelText = Assets.Loc("LoadGame", "EmptySlot", "Empty slot", e.emptyLabel);
            }
            // Back calls the same controller method as the main menu's Load game button.
            Button("Close", panel.transform, "Back", () => menu.loadGameClicked());
            panel.elements = elements;
            // Both states share the blank sprite.
            panel.loadActive = panel.loadDeactive = SceneKit.BlankSprite;
            panel.blockerSprite = SceneKit.Add<SpriteRenderer>("Blocker", panel.transform);
            panel.scroll = SceneKit.Ui<Scrollbar>("Scrollbar", panel.transform);
            panel.languageChangedEvent = Assets.Language.languageChangedEvent;
            panel.docLoc = Assets.Texts;
            panel.gameSettings = Assets.Settings;
            panel.headerContainer = header;
            return panel;
        }

        /// <summary>
        /// Fills in the panel created empty in Build and links it back to the load panel. Its four
        /// labels start empty; their words come from the four DeleteSave translations set below.
        /// </summary>
        internal static void BuildDeletePanel(YesOrNoDeleteSavePanel panel, LoadMenuControl loadPanel)
        {
            var t = panel.transform;
            TextMeshProUGUI header = Label("Header", t, ""), text = Label("Text", t, "");
            // Yes deletes and then hides the panel. No only hides it.
            var yes = SceneKit.Button("Yes", t, "", () => { panel.DeleteElement(); panel.DeactivateDeleteSavePanel(); });
            var no = SceneKit.Button("No", t, "", panel.DeactivateDeleteSavePanel);
            // The true argument finds each button's caption even though the panel is inactive.
            TextMeshProUGUI yesLabel = yes.GetComponentInChildren<TextMeshProUGUI>(true), noLabel = no.GetComponentInChildren<TextMeshProUGUI>(true);
            SceneKit.Set(panel, ("_loadMenuControl", loadPanel),
                ("_headerLabel", header), ("_textLabel", text), ("_yesLabel", yesLabel), ("_noLabel", noLabel),
                ("_headerLabelTranslation", Assets.Loc("DeleteSave", "Header", "Delete save", header)),
                ("_textLabelTranslation", Assets.Loc("DeleteSave", "Text", "Do you want to delete this save?", text)),
                ("_yesLabelTranslation", Assets.Loc("DeleteSave", "Yes", "Yes", yesLabel)),
                ("_noLabelTranslation", Assets.Loc("DeleteSave", "No", "No", noLabel)));
        }

        /// <summary>
        /// Reads Assets.Tutorials at indexes 0 to 2, so the list needs at least three entries. All
        /// fields are collected first and set in one call at the end.
        /// </summary>
        static TutorialsPanel BuildTutorials(Transform canvas)
        {
            var panel = SceneKit.Ui<TutorialsPanel>("TutorialsPanel", canvas, active: false);
            var t = panel.transform;
            var tutorials = Assets.Tutorials;
            var fields = new List<(string, object)>
            {
                ("languageChangedEvent", Assets.Language.languageChangedEvent), ("docLoc", Assets.Texts), ("gameSettings", Assets.Settings),
                ("scenarioLoader", Assets.SceneLoader), ("basicTutorial", tutorials[0]), ("intermediateTutorial", tutorials[1]),
                ("advancedTutorial", tutorials[2]), ("header", Assets.Loc("Tutorials", "Header", "Tutorials", Label("Header", t, ""))),
                ("blockerSprite", SceneKit.Add<SpriteRenderer>("Blocker", t)),
            };
            string[] levels = { "basic", "intermediate", "advanced" };
            // Aligned with `levels`: index 0 basic, 1 intermediate, 2 advanced.
            UnityEngine.Events.UnityAction[] loads = { panel.LoadBasicTutorial, panel.LoadIntermediateTutorial, panel.LoadAdvancedTutorial };
            for (int i = 0; i < levels.Length; i++)
            {
                // Capitalizes the first letter, for example "intermediate" becomes "Intermediate".
                // That gives button "IntermediateTutorial", field names
                // "intermediateTutorialHeader" and "intermediateTutorialDesc", localization keys
                // "Intermediate" and "IntermediateDesc", and default words "Intermediate tutorial"
                // and "The intermediate tutorial.".
                string level = char.ToUpper(levels[i][0]) + levels[i].Substring(1);
                var button = SceneKit.Button(level + "Tutorial", t, null, loads[i]);
                fields.Add((levels[i] + "TutorialHeader", Assets.Loc("Tutorials", level, level + " tutorial", Label("Header", button.transform, ""))));
                fields.Add((levels[i] + "TutorialDesc", Assets.Loc("Tutorials", level + "Desc", $"The {levels[i]} tutorial.", Label("Description", button.transform, ""))));
            }
            // Back returns to the game mode choice, not to the main menu.
            Button("Close", t, "Back", () => menu.BackToSelectMode());
            SceneKit.Set(panel, fields.ToArray());
            return panel;
        }

        static ScenariosMenuControl BuildScenarios(Transform canvas, DifficultyPopup difficulty)
        {
            // Builds one template tile, a ScenarioMenuElement, inside the scroll's content, along
            // with the panel's header, description and scrollbar.
            var panel = SceneKit.Ui<ScenariosMenuControl>("ScenariosPanel", canvas, active: false);
            var t = panel.transform;
            var header = SceneKit.Ui("Header", t);
            var scroll = SceneKit.Ui<ScrollRect>("Scroll", t);
            var content = SceneKit.Ui("Content", scroll.transform);
            // Points the ScrollRect at the content object, which holds the tile.
            scroll.content = content;
            // No click handler is given here; the tile gets only its image and labels.
            var tile = SceneKit.Button("ScenarioTile", content, null);
            var element = tile.gameObject.AddComponent<ScenarioMenuElement>();
            element.background = tile.image;
            element.previewImage = SceneKit.Image("Preview", tile.transform);
            element.title = Label("Title", tile.transform, "");
            // Title and description each also get a LocalizedItemLabel on the same object as their
            // label.
            element.titleLocalizedItemLabel = element.title.gameObject.AddComponent<LocalizedItemLabel>();
            element.description = Label("Description", tile.transform, "");
            element.descriptionLocalizedItemLabel = element.description.gameObject.AddComponent<LocalizedItemLabel>();
            // Both slot states share the blank sprite.
            element.slotAvailableImage = element.slotUnavailableImage = SceneKit.BlankSprite;
            // These two texts have no label; they go to the element as text only.
            element.scenarioLockedHeader = Assets.Loc("Scenarios", "LockedHeader", "Locked");
            element.scenarioLockedDescription = Assets.Loc("Scenarios", "LockedDescription", "Coming soon");
            Button("Close", t, "Back", () => menu.BackToSelectMode());
            panel.blockerSprite = SceneKit.Add<SpriteRenderer>("Blocker", t);
            panel.scroll = SceneKit.Ui<Scrollbar>("Scrollbar", t);
            panel.scrollRect = scroll;
            panel.scenarioHeader = Label("Text", header, "");
            panel.scenarioDescription = Label("Description", t, "");
            panel.scenarioHeaderText = Assets.Loc("Scenarios", "Header", "Scenarios", panel.scenarioHeader);
            panel.scenarioDescriptionText = Assets.Loc("Scenarios", "Description", "Choose a scenario", panel.scenarioDescription);
            panel.languageChanged = Assets.Language.languageChangedEvent;
            // The header object itself, the parent of its "Text" label, is handed over as the
            // header's rect.
            panel.scenarioHeaderRectTransform = header;
            panel.difficultyPopup = difficulty;
            panel.documentLocalization = Assets.Texts;
            SceneKit.Set(panel, ("hellSettings", Assets.Settings));
            return panel;
        }

        /// <summary>
        /// The settings panel of the main menu and of the pause menu: its controls under "Panel", which the Animator's Open
        /// and Close clips switch on and off; Save and Back, and Yes and No of the "save the changes?" question, do what
        /// the menu wires them to.
        /// </summary>
        public static GameSettingsPanel BuildSettings(Transform parent, System.Action<GameSettingsPanel> save, System.Action<GameSettingsPanel> back,
            System.Action<GameSettingsPanel> yes, System.Action<GameSettingsPanel> no)
        {
            // The question panel and the settings panel are built under the caller's parent, so
            // the main and pause menus each get their own.
            var saveSettings = SceneKit.Ui<YesOrNoSaveSettings>("YesOrNoSaveSettings", parent, active: false);
            var s = SceneKit.Ui<GameSettingsPanel>("SettingsPanel", parent);
            var view = SceneKit.Ui("Panel", s.transform, active: false);
            // The panel object stays active while its "Panel" view starts hidden; the Animator
            // clips set up below switch that view.
            s.panel = view.gameObject;
            s.controlsPanel = SceneKit.Ui("ControlsPanel", view, active: false).gameObject;
            s.headerRect = SceneKit.Ui("Header", view);
            s.settingsTexts = new List<ObjectLocalizedText> { Assets.Loc("Settings", "Header", "Settings", Label("Text", s.headerRect, "")) };
            // Makes a button and registers its caption under "Settings", keyed by parent name plus
            // button name. Save under "Panel" becomes key "PanelSave". The two Back buttons get
            // "PanelClose" and "ControlsPanelClose".
            System.Action<string, Transform, string, UnityEngine.Events.UnityAction> button = (name, at, caption, click) =>
                s.settingsTexts.Add(Assets.Loc("Settings", at.name + name, caption, SceneKit.Button(name, at, caption, click).GetComponentInChildren<TextMeshProUGUI>(true)));
            s.settingsTexts.Add(Assets.Loc("Settings", "Question", "Save the changed settings?", Label("Header", saveSettings.transform, "")));
            // Yes and No run the caller's callback with this panel, then hide the question.
            button("Yes", saveSettings.transform, "Yes", () => { yes(s); saveSettings.Hide(); });
            button("No", saveSettings.transform, "No", () => { no(s); saveSettings.Hide(); });
            s.controlTexts = new List<ObjectLocalizedText>();
            // The languages that have words (the option's number is the language's: Polish 0, English 1).
            s.LanguageDropdown = Dropdown("Language", view, nameof(GameSettings.languages.Polish), nameof(GameSettings.languages.English));
            s.ResolutionDropdown = Dropdown("Resolution", view);
            s.QualityDropdown = Dropdown("Quality", view);
            s.languagesAvailableTexts = new List<ObjectLocalizedText>();
            // One text per quality enum name, keyed "Quality" plus that name. These texts are not
            // tied to any label.
            s.qualitiesAvailableTexts = System.Enum.GetNames(typeof(GameSettings.qualityTypes)).Select(q => Assets.Loc("Settings", "Quality" + q, q)).ToList();
            // The UI scale slider ranges 0.2 to 2. The volume sliders take the helper's default
            // range of 0.0001 to 1.
            s.uiScaleSlider = Slider("UiScale", view, 0.2f, 2f);
            s.AudioVolumeSlider = Slider("AudioVolume", view);
            s.MusicVolumeSlider = Slider("MusicVolume", view);
            s.SoundsVolumeSlider = Slider("SoundsVolume", view);
            s.DialoguesVolumeSlider = Slider("DialoguesVolume", view);
            s.TorturesVolumeSlider = Slider("TorturesVolume", view);
            // Each toggle's label text joins settingsTexts, keyed by the toggle's name, for
            // example "Fullscreen".
            s.FullscreenToggle = Toggle("Fullscreen", view, s.settingsTexts);
            s.censoredToggle = Toggle("Censored", view, s.settingsTexts);
            s.censoredBloodToggle = Toggle("Blood", view, s.settingsTexts);
            s.vSyncToggle = Toggle("VSync", view, s.settingsTexts);
            s.tutorialToggle = Toggle("Tutorial", view, s.settingsTexts);
            // Controls shows the controls sub-panel; its own Back, added below, hides it again.
            button("Controls", view, "Controls", s.showControlsPanel);
            button("Save", view, "Save", () => save(s));
            button("Close", view, "Back", () => back(s));
            button("Close", s.controlsPanel.transform, "Back", s.hideControlsPanel);
            s.yesOrNoSaveSettings = saveSettings;
            s.defaultSettings = Assets.DefaultGameSettings;
            s.audioSettings = Assets.Audio;
            s.hellSettings = Assets.Settings;
            s.menuUniversalData = Assets.MenuData;
            s.docLoc = Assets.Texts;
            s.localizationEvent = Assets.Language.languageChangedEvent;
            // StandIn runs the given action when the Animator plays that clip, so Open and Close
            // set the view's active state.
            var animator = s.gameObject.AddComponent<Animator>();
            StandIn.OnAnimator(animator, "Open", () => view.gameObject.SetActive(true));
            StandIn.OnAnimator(animator, "Close", () => view.gameObject.SetActive(false));
            SceneKit.Set(s, ("_Animator", animator));
            return s;
        }

        /// <summary>
        /// With no options given, the list is empty. The caption is a legacy UI Text, not a
        /// TextMeshPro label.
        /// </summary>
        static Dropdown Dropdown(string name, Transform parent, params string[] options)
        {
            var dropdown = SceneKit.Ui<Dropdown>(name, parent);
            dropdown.captionText = SceneKit.Ui<Text>("Label", dropdown.transform);
            dropdown.options = options.Select(o => new Dropdown.OptionData(o)).ToList();
            return dropdown;
        }

        /// <summary>
        /// The lower bound defaults to 0.0001 rather than 0, so a slider without an explicit range
        /// can never reach zero.
        /// </summary>
        static Slider Slider(string name, Transform parent, float min = 0.0001f, float max = 1f)
        {
            var slider = SceneKit.Ui<Slider>(name, parent);
            slider.minValue = min;
            slider.maxValue = max;
            return slider;
        }

        /// <summary>A toggle whose label (its name in words) follows the language among the texts.</summary>
        static Toggle Toggle(string name, Transform parent, List<ObjectLocalizedText> texts)
        {
            // The toggle's name is also its default words and its key, so Toggle("VSync", ...)
            // registers key "VSync" with the words "VSync".
            var toggle = SceneKit.Ui<Toggle>(name, parent);
            texts.Add(Assets.Loc("Settings", name, name, Label("Label", toggle.transform, name)));
            return toggle;
        }

        /// <summary>
        /// Builds the artbook first, because the popup takes it as _Artbook. Then come six map
        /// items, the prize pages, the page buttons and the headers, all set on the popup in one
        /// call.
        /// </summary>
        static ArchitectModePopup BuildArchitect(Transform canvas)
        {
            var popup = SceneKit.Add<ArchitectModePopup>("ArchitectModePopup", canvas);
            var view = SceneKit.Ui("View", popup.transform, active: false);
            var artbook = BuildArtbook(canvas);
            var itemsView = SceneKit.Ui("Items", view);
            var maps = Assets.SandboxMaps.SandboxRandomMaps;
            // Always six items, named "Map1" to "Map6", whatever the number of sandbox maps.
            var items = new ArchitectModeItem[6];
            for (int i = 0; i < items.Length; i++)
            {
                // The items sit under the view's "Items" object, which the popup also receives as
                // _ItemsView.
                var item = items[i] = SceneKit.Ui<ArchitectModeItem>("Map" + (i + 1), itemsView);
                var defaultView = SceneKit.Ui("Default", item.transform);
                var hover = SceneKit.Ui("Hover", item.transform, active: false);
                Button("Play", item.transform, "Play", item.PlayClickHandler);
                // Continue is kept so the item can reach it as _LastSaveButton; Play is not
                // stored.
                var lastSave = Button("LastSave", item.transform, "Continue", item.LoadLastSaveClickHandler);
                SceneKit.Set(item, ("_DefaultView", defaultView.gameObject), ("_HoverView", hover.gameObject),
                    ("_NumberLabel", Label("Number", defaultView, "")), ("_NameLabel", Label("Name", defaultView, "")),
                    ("_FinishValueLabel", Label("Finished", defaultView, "")), ("_FnishedView", SceneKit.Ui("FinishedView", defaultView, active: false).gameObject),
                    ("_Preview", SceneKit.Image("Preview", defaultView)),
                    ("_Stars", Enumerable.Range(1, 3).Select(n => SceneKit.Image("Star" + n, defaultView)).ToArray()),
                    ("_StarActive", SceneKit.BlankSprite), ("_StarInactive", SceneKit.BlankSprite), ("_LastSaveButton", lastSave));
            }
            // The prize view starts hidden, with a video page and an artbook page, each having one
            // button that calls the popup's handler.
            var prizeView = SceneKit.Ui("Prize", view, active: false);
            var videoPage = SceneKit.Ui("Video", prizeView);
            Button("WatchVideo", videoPage, "Watch the video", popup.PrizeWatchVideoClickHandler);
            var artbookPage = SceneKit.Ui("Artbook", prizeView);
            Button("OpenArtbook", artbookPage, "Open the artbook", popup.PrizeArtbookClickHandler);
            var pageLabel = Label("Page", view, "");
            // Page arrows use SceneKit.Button directly, so "<" and ">" are not registered for
            // translation.
            var prev = SceneKit.Button("PrevPage", view, "<", popup.PrevPage);
            var next = SceneKit.Button("NextPage", view, ">", popup.NextPage);
            var takePrize = Button("TakePrize", view, "Take the prize", popup.TakePrizeClickHandler);
            var backFromPrize = Button("BackFromPrize", view, "Back", popup.BackFromPrizeClickHandler);
            Button("Close", view, "Back", popup.Close);
            SceneKit.Set(popup, ("_MainMenu", menu), ("_Artbook", artbook), ("_View", view.gameObject), ("_Items", items),
                ("_ItemsView", itemsView.gameObject), ("_PrizeView", prizeView.gameObject), ("_PageLabel", pageLabel),
                ("_PrevPageButton", prev), ("_NextPageButton", next), ("_PrizeRenderer", SceneKit.Image("PrizeProgress", view)),
                ("_PrizeProgressSprites", SceneKit.Sprites(maps.Count + 1)), ("_TakePrizeButton", takePrize), ("_BackFromPrizeButton", backFromPrize),
                ("_MapPreviews", SceneKit.Sprites(maps.Count)),
                ("_MapNames", maps.Select(m => Assets.Loc("Maps", m.name, m.name)).ToArray()),
                ("_HeaderLabelNotFinished", Text("HeaderNotFinished", view, "Finish every map to win the prize").gameObject),
                ("_HeaderLabelFinished", Text("HeaderFinished", view, "The prize is yours").gameObject));
            popup.inputSystem = Assets.InputActions;
            return popup;
        }

        static Artbook BuildArtbook(Transform canvas)
        {
            // The artbook's view starts hidden, with three page sprites and a separate "Particles"
            // object under the artbook, outside the view.
            var artbook = SceneKit.Add<Artbook>("Artbook", canvas);
            var view = SceneKit.Ui("View", artbook.transform, active: false);
            SceneKit.Set(artbook, ("_MainMenu", menu), ("_View", view.gameObject), ("_PageLabel", Label("Page", view, "")),
                ("_PrevPageButton", SceneKit.Button("PrevPage", view, "<", artbook.PrevPage)),
                ("_NextPageButton", SceneKit.Button("NextPage", view, ">", artbook.NextPage)),
                ("_Renderer", SceneKit.Image("Page", view)), ("_Sprites", SceneKit.Sprites(3)),
                ("_Particles", SceneKit.Go("Particles", artbook.transform)));
            // Close is added after the Set call, so it joins menuTexts but is not one of the
            // artbook's fields.
            Button("Close", view, "Back", artbook.Close);
            return artbook;
        }
    }
}
