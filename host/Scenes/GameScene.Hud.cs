/*
 * Builds the game scene's HUD and the panels and controllers that hang off it, storing each on
 * gdc, charsMgr, instancer or keyBindings so other parts of the scene can reach it. BuildTexts
 * feeds the game's data assets into one localization updater, and BuildHud creates the HUD root,
 * then runs the other builders in a fixed order. Much of that order is load-bearing: hud must
 * exist before anything is parented to it, the tooltip window comes before the panels, and the
 * map-task priority controller and the four map overlays exist before BuildOverlays collects them.
 * BuildResearchPanel also has to run before BuildOverlays fills the research controller.
 */
using System.Collections.Generic;
using System.Linq;
using Elvero.HellArchitect.UI;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    /// <summary>The HUD: the texts updater, and the panels the controllers name (population, sinner list, time, hell level ...).</summary>
    public static partial class GameScene
    {
        /// <summary>
        /// The HUD root, assigned first in BuildHud. This file's builders and BuildGoals,
        /// BuildScenarioEnd, BuildDialogues and BuildHellProgress all parent to it, so it must be
        /// set before any of them run.
        /// </summary>
        static RectTransform hud;
        static ResourcesInfoUI resourcesPanel;

        /// <summary>
        /// Gathers the localized data (needs, skills, traits, modifiers, sins, building categories
        /// and types, notification texts) in one LocalizationSOUpdater, tied to the language's
        /// change event, and registers it as gdc's localization handler.
        /// </summary>
        static void BuildTexts()
        {
            var texts = Add<LocalizationSOUpdater>("LocalizationSOUpdater");
            texts.languageChanged = Assets.Language.languageChangedEvent;
            texts.constructionPanelData = Assets.PanelData;
            // Each list is built new from the asset's sequence, so the updater owns its own list
            // objects rather than sharing a list with the assets.
            texts.needs = new List<CharacterNeed>(Assets.Needs);
            texts.resourcesData = Assets.ResourcesData;
            texts.categories = Assets.BuildingCategories;
            texts.types = Assets.BuildingTypes;
            // Unlike its neighbours, taskTypes is assigned through Set instead of a plain field
            // write.
            Set(texts, ("taskTypes", Assets.TaskTypes));
            texts.sanitySharedData = Assets.Settings.sanitySharedData;
            texts.skillsTexts = new List<CharacterSkill>(Assets.Skills);
            texts.traits = new List<CharacterSubTrait>(Assets.Traits);
            texts.modifiers = new List<CharacterModifier>(Assets.Modifiers);
            texts.sins = new List<CharacterModifier>(Assets.Sins);
            texts.effectsOnChar = new List<EffectOnCharType>(Assets.NeedEffects);
            // The same call fills both arrays; its argument picks the texts: true gives the
            // titles, false the descriptions.
            texts.NotificationTitles = Assets.NotificationTexts(true);
            texts.NotificationDescriptions = Assets.NotificationTexts(false);
            Fill(texts);
            gdc.localizationHandler = texts;
            // gdc keeps the same PanelData asset that the updater was given.
            gdc.constructionPanelUniversalData = Assets.PanelData;
        }

        static void BuildHud()
        {
            // Must come first: every panel below, and the goals, dialogues, scenario end and hell
            // progress builders, parent to hud.
            hud = Ui("HUD", canvas);
            // The pause panel sits on the canvas beside the HUD, not under it, and starts hidden.
            pausePanel = Ui("PausePanel", canvas, active: false).gameObject;

            var hellProgress = gdc.hellProgressController;
            var level = Ui("HellLevel", hud);
            hellProgress.hellCurrentLevelUI = level.gameObject;
            // The HUD's level display has three star images; the full-star sprite is BlankSprite.
            // Fill runs only after these fields and currentEventUI are set.
            Set(hellProgress, ("_Stars", new[] { Image("Star1", level), Image("Star2", level), Image("Star3", level) }),
                ("_StarSprites", Sprites(3)), ("_StarSpriteFull", BlankSprite));
            hellProgress.currentEventUI = Ui("CurrentEvent", hud, active: false).gameObject;
            Fill(hellProgress);

            // The tooltip window every panel shares is made first, so that each finds it.
            gdc.TipWindow = Panel<OnHoverTipWindow>("TipWindow", hud, active: false);
            resourcesPanel = ResourcesBar();
            // The population panel and the sinner list are both handed to the characters manager,
            // which is how the rest of the scene finds them.
            charsMgr.uiControl = Panel<PopulationUIControl>("Population", hud);
            charsMgr.simList = Panel<SimListPanel>("SimList", hud);
            Set(charsMgr.simList, ("manager", charsMgr), ("slotPrefab", UiPrefab<SimListSlot>("SimListSlot").gameObject));
            // The list's rows lie on its visual, shut until the overlay's SimList toggle (or its key) opens it.
            foreach (var part in new Component[] { charsMgr.simList.viewport, charsMgr.simList.slotsContent, charsMgr.simList.scrollBar })
                part.transform.SetParent(charsMgr.simList.visualParent.transform, false);
            charsMgr.simList.visualParent.SetActive(false);
            // The instancer gets the same list panel as charsMgr.
            instancer.simListPanel = charsMgr.simList;
            PrepareSimList(charsMgr.simList);
            Set(charsMgr, ("mirrorOfTheSoulPanel", MirrorOfTheSoul()));

            // The time panel is made, stored on the time controller, then its controls are bound
            // to it.
            gdc.timeController.uiControl = Panel<GameTimeControllerUI>("TimePanel", hud);
            BindTimePanel(gdc.timeController.uiControl);

            Panel<ScenarioOpeningHandler>("ScenarioOpening", hud);
            // BuildGoals adds ScenarioTasksController while the Goals column is still inactive and
            // activates the column only after _Header is set. Unity defers Awake on an inactive
            // object, so the controller wakes with its header already in place.
            BuildGoals();
            // The objectives container GameTypeController shows in tutorials.
            var gameType = Ctrl<GameTypeController>("GameTypeController", OrderScenario + 2);
            // The objectives container starts hidden.
            gameType.objectivesContainer = Ui("Objectives", hud, active: false).gameObject;
            gdc.scenarioDialoguesController = BuildDialogues();
            BuildScenarioEnd();
            // Made here because BuildOverlays, further down, reads gdc.mapTaskPriorityController
            // for the overlay controller and for the Priorities toggle.
            gdc.mapTaskPriorityController = Panel<MapTaskPriorityController>("MapTaskPriority", hud);
            // The priority view is given the scene's 2D camera.
            gdc.mapTaskPriorityController.simpleCamera2D = camera2D;
            gdc.infoPanelCtrl = Panel<InfoPanelsControler>("InfoPanels", hud);
            // Three info panels are created in its infoPanels field.
            Sized(gdc.infoPanelCtrl, "infoPanels", 3);
            gdc.selectionPanelsCtrl = Panel<SelectedInfoPanelsController>("SelectedInfoPanels", hud);
            // All four card builders work on the selection's construction panel. BuildCards and
            // BuildHellProgress add their cards to its allPanels, which is where the selection
            // looks for a card.
            BuildCards(gdc.selectionPanelsCtrl.constructionPanel);
            BuildLegendCard(gdc.selectionPanelsCtrl.constructionPanel);
            BuildHellProgress(gdc.selectionPanelsCtrl.constructionPanel);
            BuildCookies(gdc.selectionPanelsCtrl.constructionPanel);
            gdc.taskUIControl = Panel<TasksListUIControl>("TasksList", hud);
            // The task list gets eight element slots.
            Sized(gdc.taskUIControl, "elements", 8);
            // One task sprite per CommandType value, so the array's length follows the enum as it
            // is declared.
            gdc.taskUIControl.taskSprites = Sprites(System.Enum.GetValues(typeof(CommandType)).Length);
            // The task list is a BaseObject made as a panel, so Join also registers it with the
            // controllers' manager under OrderUi.
            Join(gdc.taskUIControl, OrderUi);
            gdc.NotificationsManager = Panel<NotificationsManager>("Notifications", hud);
            BuildNotifications();
            gdc.textAnimManager = Add<TextElementsManager>("TextElements");
            // The text manager is given a single prefab, built by TextPrefab.
            gdc.textAnimManager.prefabs = new[] { TextPrefab() };
            gdc.qteController = Ctrl<QTEController>("QTEController", OrderControllers);
            gdc.LockedBuildingsManager = Thing<LockedBuildingsManager>("LockedBuildingsManager");
            // The game-over, limbo and execution-done screens are all created hidden.
            gdc.GameOverScreen = Panel<GameOverScreen>("GameOverScreen", hud, active: false);
            gdc.goToLimboPanel = Panel<GoToLimboScreen>("GoToLimboScreen", hud, active: false);
            gdc.SimExecutedPanel = Panel<ExecutionDonePopUp>("ExecutionDonePopUp", hud, active: false);
            gdc.ExecutionManager = BuildExecution();
            // The achievements handler is created first so BuildAchievements can be given it.
            gdc.SteamAchievmentHandler = Thing<SteamAchievmentHandler>("SteamAchievmentHandler");
            BuildAchievements(gdc.SteamAchievmentHandler);
            BuildDebugWindow();
            BuildRandomEvents();
            gdc.actionsStatusListen = Thing<GameActionsStatusListener>("GameActionsStatusListener");
            gdc.LightsManager = Thing<LightsManager>("LightsManager");
            gdc.MapTextureChanger = Thing<MapTextureChanger>("MapTextureChanger");
            gdc.specialObjsController = Ctrl<ZalvaTor.HellArchitect.Map.UI.SpecialObjectsController>("SpecialObjectsController", OrderMapParts);
            // The special-objects event is set before Fill, and the dig event then calls onDigAt
            // through a listener on the controller's object.
            gdc.specialObjsController.specialObjectsEvent = Assets.SpecialObjectsEvent;
            Fill(gdc.specialObjsController);
            Listen(gdc.specialObjsController.gameObject, Assets.DigEvent, gdc.specialObjsController.onDigAt);
            gdc.marksController = Ctrl<ZalvaTor.HellArchitect.Map.Marks.MapMarksController>("MapMarksController", OrderMapParts);
            gdc.marksController.spritesContainer = Assets.MarkSprites;
            // These four overlays must exist before BuildOverlays, which copies these gdc fields
            // into OverlayControllers. Building them later would leave those entries null.
            gdc.decorsController = Overlay<ZalvaTor.HellArchitect.Map.Overlays.DecorationsOverlaysController>("DecorationsOverlay", ZalvaTor.HellArchitect.Map.Overlays.Overlay.MapType.Decoration);
            gdc.lightsController = Overlay<ZalvaTor.HellArchitect.Map.Overlays.Lights2DController>("LightsOverlay", ZalvaTor.HellArchitect.Map.Overlays.Overlay.MapType.Light);
            gdc.legendsOverlay = Overlay<ZalvaTor.HellArchitect.Map.Overlays.LegendsOverlay>("LegendsOverlay", ZalvaTor.HellArchitect.Map.Overlays.Overlay.MapType.Legends);
            gdc.DevilsOverlay = Overlay<ZalvaTor.HellArchitect.Map.Overlays.DevilsOverlayController>("DevilsOverlay", ZalvaTor.HellArchitect.Map.Overlays.Overlay.MapType.Devils);
            // The building-panel opener is created and given the key bindings here, but Fill for
            // it runs only after the pause menu, research panel, overlays and building panel have
            // been built.
            gdc.buldingsPanelOpenerController = Ctrl<BuldingsPanelOpenerController>("BuldingsPanelOpener", OrderUi);
            gdc.buldingsPanelOpenerController._keyBindingController = keyBindings;
            BuildPauseMenu();
            // Must precede BuildOverlays: this sets the research controller's researchTechPanel,
            // and BuildOverlays is where that controller is filled.
            BuildResearchPanel();
            BuildOverlays();
            BuildBuildingPanel();
            Fill(gdc.buldingsPanelOpenerController);
            BindHud();
        }

        /// <summary>The research panel: the graph's node panels are copies of a node prefab named after their node
        /// ("Cooking", "Art", "Pain"); a click on a node's button buys or opens it.</summary>
        static void BuildResearchPanel()
        {
            var panel = Panel<ZalvaTor.HellArchitect.Hell.UI.Research.ResearchTechPanel>("ResearchPanel", hud, depth: 3);
            // The panel reads resources through gdc's resources controller.
            panel.ResourcesController = gdc.resourcesControl;
            // What the panel shows lies on its visual, which the panel hides and shows.
            foreach (var part in new Component[] { panel.ResourcesPanel, panel.GraphPanel, panel.PanelHeader, panel.PanelHeaderTranlsation.optionalTextContainer })
                part.transform.SetParent(panel.ResearchPanelVisual.transform, false);
            var node = UiPrefab<ZalvaTor.HellArchitect.Hell.UI.Research.ResearchNodePanel>("ResearchNode");
            node.button.onClick.AddListener(node.onNodeClick);
            // The graph panel uses this node prefab for its node panels.
            panel.GraphPanel.nodePanel = node;
            // researchTechPanel is set through Set on gdc.researchController, which BuildOverlays
            // fills later.
            Set(gdc.researchController, ("researchTechPanel", panel));
        }

        /// <summary>
        /// The random events: the controller (events come in the sandbox scenario), the single and two-option panels
        /// ("RandomEventSingle" with "OptionA"; "RandomEventOption" with "OptionA" / "OptionB") and the current event's bar.
        /// </summary>
        static void BuildRandomEvents()
        {
            var events = Ui<RandomEventController>("RandomEvents", hud);
            // The sandbox scenario's config is looked up by the name "ScenarioData_Sandbox".
            Set(events, ("randomEvents", Assets.RandomEvents), ("sandboxScenarioConfig", Assets.Scenarios.GetScenario("ScenarioData_Sandbox")));
            // The event timer starts from zero, with timeBetweenEvents set to 120.
            events.timer = 0f;
            events.timeBetweenEvents = 120f;
            var single = Panel<RandomEventUIPanelSingle>("RandomEventSingle", events.transform, active: false);
            single.Type = RandomEventUIPanel.RandomEventPanelType.SINGLE;
            // The single panel's one button calls OptionAChoosed, so pressing OK counts as
            // choosing option A. The two-option panel binds its Accept button to A and its Refuse
            // button to B.
            Localized(Button("OptionA", single.transform, "OK", events.OptionAChoosed));
            var option = Panel<RandomEventUIPanelMulti>("RandomEventOption", events.transform, active: false);
            option.Type = RandomEventUIPanel.RandomEventPanelType.OPTION;
            Localized(Button("OptionA", option.transform, "Accept", events.OptionAChoosed));
            Localized(Button("OptionB", option.transform, "Refuse", events.OptionBChoosed));
            // The panels are listed with the single-choice panel first and the two-option panel
            // second; each panel also carries its Type.
            Set(events, ("randomEventPanels", new List<RandomEventUIPanel> { single, option }));
            events.singleRandomEventAnimator = single.gameObject.AddComponent<Animator>();
            events.optionRandomEventAnimator = option.gameObject.AddComponent<Animator>();
            // The current event's bar is given the controller, the event list and the hell
            // progress controller. Its GameObject doubles as the controller's currentEventUI.
            events.currentRandomEventUI = Panel<CurrentRandomEventUI>("CurrentRandomEvent", events.transform, active: false);
            events.currentRandomEventUI.randomEventController = events;
            events.currentRandomEventUI.randomEvents = Assets.RandomEvents;
            events.currentRandomEventUI.hpc = gdc.hellProgressController;
            events.currentEventUI = events.currentRandomEventUI.gameObject;
            // Fill runs after every field above is set. The controller is stored on gdc only once
            // it is complete.
            Fill(events);
            gdc.RandomEventCtrl = events;
        }

        /// <summary>
        /// The overlay bar: toggles "Lights", "Decorations", "Priorities", "Legends", "SimList", "Research", "Devils" whose
        /// changes switch the overlays, the sinner list and the research panel as the scene wired them; their captions are
        /// OverlaysLocalization's texts.
        /// </summary>
        static void BuildOverlays()
        {
            var overlays = Ctrl<ZalvaTor.HellArchitect.Map.Overlays.OverlayController>("OverlayController", OrderUi);
            // The post-process control is created as a child of the overlay controller, and a
            // Volume is added to it.
            overlays.PostProcessControl = Ctrl<PostProcessControl>("PostProcess", OrderControllers, overlays.transform);
            var volume = overlays.PostProcessControl.gameObject.AddComponent<UnityEngine.Rendering.Volume>();
            volume.profile = Asset<UnityEngine.Rendering.VolumeProfile>("PostProcessProfile");
            // A ColorAdjustments override is added to the loaded profile.
            volume.profile.Add<UnityEngine.Rendering.Universal.ColorAdjustments>();
            overlays.MapTaskPriorityController = gdc.mapTaskPriorityController;
            // The overlay controllers are read from gdc in this order: decorations, lights,
            // legends, devils. BuildHud creates all four before it calls this method.
            Set(overlays, ("OverlayControllers", new ZalvaTor.HellArchitect.Map.Overlays.BaseMapOverlayController[]
            {
                gdc.decorsController, gdc.lightsController, gdc.legendsOverlay, gdc.DevilsOverlay,
            }));
            var bar = Ui<OverlayUI>("Overlays", hud);
            // Every handler ignores the toggle's new value and calls a switch or toggle method, so
            // each change flips its view. Turning Lights on calls onLightsClick, and turning it
            // off calls it again.
            bar.lightButton = Toggle("Lights", bar.transform, on => overlays.onLightsClick());
            bar.decorationButton = Toggle("Decorations", bar.transform, on => overlays.onDecorsClick());
            bar.prioritiesButton = Toggle("Priorities", bar.transform, on => gdc.mapTaskPriorityController.switchPriorityView());
            bar.legendsOverlayButton = Toggle("Legends", bar.transform, on => overlays.onLegendsClick());
            bar.simListButton = Toggle("SimList", bar.transform, on => charsMgr.simList.switchSimListView(), "Sinners");
            bar.researchButton = Toggle("Research", bar.transform, on => gdc.researchController.TogglePanel());
            bar.devilsButton = Toggle("Devils", bar.transform, on => overlays.OnDevilsClick());
            Fill(bar);
            // The toggles' captions follow the language, with their keys' hints; the bar has no tortures toggle and no title of its own.
            System.Func<string, string, Toggle, ObjectLocalizedText> caption = (field, words, toggle) =>
                Assets.Loc(nameof(OverlaysLocalization), field, words, toggle ? toggle.GetComponentInChildren<TMPro.TextMeshProUGUI>() : null);
            Set(bar.gameObject.AddComponent<OverlaysLocalization>(), ("OverlaysLocalizedText", caption("OverlaysLocalizedText", "Overlays", null)),
                ("PrioritiesText", caption("PrioritiesText", "Priorities", bar.prioritiesButton)), ("LightsText", caption("LightsText", "Lights", bar.lightButton)),
                ("DecorationsText", caption("DecorationsText", "Decorations", bar.decorationButton)), ("TorturesText", caption("TorturesText", "Tortures", null)),
                ("LegendsText", caption("LegendsText", "Legends", bar.legendsOverlayButton)), ("ResearchText", caption("ResearchText", "Research", bar.researchButton)),
                ("DevilsText", caption("DevilsText", "Devils", bar.devilsButton)), ("PopulationText", caption("PopulationText", "Sinners", bar.simListButton)));
            overlays.OverLayUiController = bar;
            // The research controller gets the bar and its Research toggle, then is filled; its
            // researchTechPanel was already set by BuildResearchPanel.
            Set(gdc.researchController, ("OverlayUI", bar), ("researchToggle", bar.researchButton));
            Fill(gdc.researchController);
            // The sinner list and the key bindings both hold the overlay controller.
            charsMgr.simList.overlayCtrl = overlays;
            Set(keyBindings, ("overlayController", overlays));
        }

        /// <summary>
        /// Creates a toggle with an Image as its target graphic and a "Text" label captioned with
        /// words, or with the name when words is null. For example, "Lights" is captioned "Lights",
        /// while "SimList" passes "Sinners". onChange is added as a value-changed listener.
        /// </summary>
        static Toggle Toggle(string name, Transform parent, UnityEngine.Events.UnityAction<bool> onChange, string words = null)
        {
            var toggle = Ui<Toggle>(name, parent);
            toggle.targetGraphic = toggle.gameObject.AddComponent<Image>();
            Label("Text", toggle.transform, words ?? name);
            toggle.onValueChanged.AddListener(onChange);
            return toggle;
        }

        /// <summary>
        /// The building cards the selection shows by role: "MarketCard" (regular offers "_RegularOfferSlots<i>" with
        /// "BuyButton", "UpButton", "DownButton"; special "_SpecialOfferSlots<i>/_RegularView/BuyButton"), "ArtifactsCard" (slots
        /// "CardSlots<i>/UseButton1", then "UseAcceptButton"), "DevilSummonCard" (slots "CardSlots<i>/buyButton").
        /// </summary>
        static void BuildCards(SelectedInfoPanel_Construction selected)
        {
            var cards = selected.transform;
            // The monument's and limbo's cards show what lies on their visual.
            foreach (var card in new[] { selected.monumentPanel, selected.limboPanel })
                foreach (var part in Enumerable.Range(0, card.transform.childCount).Select(card.transform.GetChild).Where(t => t.gameObject != card.visual).ToList())
                    part.SetParent(card.visual.transform, false);
            // Each card created here is added to allPanels, where the selection finds it by role.
            selected.allPanels.AddRange(new BaseCardPanel[]
            {
                Card<MarketCardPanel>("MarketCard", cards, BaseConstruction.BuildingRole.MARKET),
                Card<ArtifactsCardPanel>("ArtifactsCard", cards, BaseConstruction.BuildingRole.ARTIFACTS),
                Card<DevilSummonCardPanel>("DevilSummonCard", cards, BaseConstruction.BuildingRole.SUMMON_DEVIL),
                // The work buildings' cards: their sinner slots ("_SimAddRemoveButtons<i>") take a sinner out.
                Card<ProductionConstructionPanel>("ProductionCard", cards, BaseConstruction.BuildingRole.PRODUCTION),
                Card<ManufactureConstructionPanel>("ManufactureCard", cards, BaseConstruction.BuildingRole.MANUFACTURE),
                Card<ProvideConstructionPanel>("ProvideCard", cards, BaseConstruction.BuildingRole.PROVIDE),
                Card<TortureConstructionPanel>("TortureCard", cards, BaseConstruction.BuildingRole.TORTURE),
                // The limbo's card: a page of sinners in limbo, each with a buy-back button on its page ("cardSlots<i>/sinnerToBuyPage/limboBuySinnerButton").
                Card<LimboCardPanel>("LimboCard", cards, BaseConstruction.BuildingRole.SUMMON),
                DevilCard(cards), ReplaceSinnerCard(cards),
            });
        }

        /// <summary>A building card, hidden until a building of its role is selected.</summary>
        static T Card<T>(string name, Transform cards, BaseConstruction.BuildingRole role) where T : BaseCardPanel
        {
            // The card starts inactive, so it stays hidden until the selection shows it.
            var card = Panel<T>(name, cards, active: false, depth: 3);
            card.role = role;
            // What the card shows and hides (its visual) is the card itself, with all its parts.
            UnityEngine.Object.Destroy(card.visual);
            card.visual = card.gameObject;
            return card;
        }

        /// <summary>
        /// The execution menu a right click on a sinner opens over him: a button per kind of execution ("Execution1" to
        /// "Execution5"). The essence he gives grows with how well his needs are met (the reward curve, 0 to 100).
        /// </summary>
        static ExecutionManager BuildExecution()
        {
            var manager = Thing<ExecutionManager>("ExecutionManager");
            // Both keys have tangents of 100, which matches the slope between them, so the curve
            // is a straight line from (0, 0) to (1, 100). An input of 0.5 gives 50.
            Set(manager, ("_rewardCurve", new AnimationCurve(new Keyframe(0f, 0f, 100f, 100f), new Keyframe(1f, 100f, 100f, 100f))));
            var effect = StandIn.NewPrefab("ExecutionEffect").AddComponent<ExecutionExtraEffectPlayer>();
            // The effects handler gets a one-component prefab with an ExecutionExtraEffectPlayer
            // and an empty offsets array.
            Set(manager.GetComponent<ExecutionExtraEffectsHandler>(), ("_playerPrefab", effect), ("_offsets", new ExecutionOffset[0]));
            var menu = (ExecutionChoiceUI)Get(manager, "_executionUI");
            // The background scale curve has a single key, so it evaluates to 1 at every time.
            Set(menu, ("_animator", menu.gameObject.AddComponent<Animator>()), ("_backgroundScaleCurve", new AnimationCurve(new Keyframe(0f, 1f))));
            for (int i = 1; i <= 5; i++)
            {
                // The loop variable is copied for each lambda. Capturing i directly would give
                // every button the value left after the loop, which is 6. With the copy,
                // "Execution3" calls ExecuteChosenSinner(3).
                int type = i;
                Localized(Button("Execution" + i, menu.transform, "Execution " + i, () => menu.ExecuteChosenSinner(type)));
            }
            return manager;
        }

        /// <summary>A map overlay of its type (the overlay bar's toggles find it by that).</summary>
        static T Overlay<T>(string name, ZalvaTor.HellArchitect.Map.Overlays.Overlay.MapType type) where T : ZalvaTor.HellArchitect.Map.Overlays.BaseMapOverlayController
        {
            var overlay = Ctrl<T>(name, OrderUi);
            // The overlay type is set before Fill and is what the overlay bar's toggles match on.
            overlay.OverlayType = type;
            Fill(overlay);
            return overlay;
        }

        /// <summary>A BaseObject made as a panel joins the controllers' manager too.</summary>
        static void Join(BaseObject b, int order)
        {
            // Joins the controllers' manager with the given order.
            b.objectsManager = Controllers;
            b.order = order;
        }

        /// <summary>The floating text over the map (resource gains): a TextMeshPro under a TextElement.</summary>
        static TextElement TextPrefab()
        {
            var go = StandIn.NewPrefab("Text3D");
            var text = go.AddComponent<TMPro.TextMeshPro>();
            // The floating text is not a raycast target.
            text.raycastTarget = false;
            var element = go.AddComponent<TextElement>();
            // The TextElement's private text field is pointed at the TextMeshPro on the same
            // object.
            Set(element, ("text", text));
            return element;
        }
    }
}
