using System.Collections.Generic;
using Elvero.HellArchitect.UI;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    /// <summary>The HUD: the texts updater, and the panels the controllers name (population, sinner list, time, hell level ...).</summary>
    public static partial class GameScene
    {
        static RectTransform hud;

        static void BuildTexts()
        {
            var texts = Add<LocalizationSOUpdater>("LocalizationSOUpdater");
            texts.languageChanged = Assets.Language.languageChangedEvent;
            texts.constructionPanelData = Assets.PanelData;
            texts.needs = new List<CharacterNeed>(Assets.Needs);
            texts.resourcesData = Assets.ResourcesData;
            texts.categories = Assets.BuildingCategories;
            texts.types = Assets.BuildingTypes;
            Set(texts, ("taskTypes", Assets.TaskTypes));
            texts.sanitySharedData = Assets.Settings.sanitySharedData;
            texts.skillsTexts = new List<CharacterSkill>(Assets.Skills);
            texts.traits = new List<CharacterSubTrait>(Assets.Traits);
            texts.modifiers = new List<CharacterModifier>(Assets.Modifiers);
            texts.sins = new List<CharacterModifier>(Assets.Sins);
            texts.effectsOnChar = new List<EffectOnCharType>(Assets.NeedEffects);
            Fill(texts);
            gdc.localizationHandler = texts;
            gdc.constructionPanelUniversalData = Assets.PanelData;
        }

        static void BuildHud()
        {
            hud = Ui("HUD", canvas);
            pausePanel = Ui("PausePanel", canvas, active: false).gameObject;

            var hellProgress = gdc.hellProgressController;
            var level = Ui("HellLevel", hud);
            hellProgress.hellCurrentLevelUI = level.gameObject;
            Set(hellProgress, ("_Stars", new[] { Image("Star1", level), Image("Star2", level), Image("Star3", level) }),
                ("_StarSprites", Sprites(3)), ("_StarSpriteFull", BlankSprite));
            hellProgress.currentEventUI = Ui("CurrentEvent", hud, active: false).gameObject;

            charsMgr.uiControl = Panel<PopulationUIControl>("Population", hud);
            charsMgr.simList = Panel<SimListPanel>("SimList", hud);
            Set(charsMgr.simList, ("manager", charsMgr), ("slotPrefab", UiPrefab<SimListSlot>("SimListSlot").gameObject));
            Set(charsMgr, ("legendSummonCardPanel", Panel<LegendSummonCardPanel>("LegendSummonCardPanel", hud)));
            instancer.simListPanel = charsMgr.simList;

            gdc.timeController.uiControl = Panel<GameTimeControllerUI>("TimePanel", hud);

            Panel<ScenarioOpeningHandler>("ScenarioOpening", hud);
            gdc.scenarioDialoguesController = Panel<ScenarioDialoguesController>("ScenarioDialogues", hud);
            Panel<ScenarioEndPopUpController>("ScenarioEndPopUp", hud);
            gdc.mapTaskPriorityController = Panel<MapTaskPriorityController>("MapTaskPriority", hud);
            gdc.mapTaskPriorityController.simpleCamera2D = camera2D;
            gdc.infoPanelCtrl = Panel<InfoPanelsControler>("InfoPanels", hud);
            Sized(gdc.infoPanelCtrl, "infoPanels", 3);
            gdc.selectionPanelsCtrl = Panel<SelectedInfoPanelsController>("SelectedInfoPanels", hud);
            gdc.taskUIControl = Panel<TasksListUIControl>("TasksList", hud);
            Sized(gdc.taskUIControl, "elements", 8);
            gdc.taskUIControl.taskSprites = Sprites(System.Enum.GetValues(typeof(CommandType)).Length);
            Join(gdc.taskUIControl, OrderUi);
            gdc.NotificationsManager = Panel<NotificationsManager>("Notifications", hud);
            gdc.textAnimManager = Add<TextElementsManager>("TextElements");
            gdc.textAnimManager.prefabs = new[] { TextPrefab() };
            gdc.qteController = Ctrl<QTEController>("QTEController", OrderControllers);
            gdc.LockedBuildingsManager = Thing<LockedBuildingsManager>("LockedBuildingsManager");
            gdc.GameOverScreen = Panel<GameOverScreen>("GameOverScreen", hud, active: false);
            gdc.goToLimboPanel = Panel<GoToLimboScreen>("GoToLimboScreen", hud, active: false);
            gdc.SimExecutedPanel = Panel<ExecutionDonePopUp>("ExecutionDonePopUp", hud, active: false);
            gdc.ExecutionManager = Thing<ExecutionManager>("ExecutionManager");
            gdc.SteamAchievmentHandler = Thing<SteamAchievmentHandler>("SteamAchievmentHandler");
            gdc.TipWindow = Panel<OnHoverTipWindow>("TipWindow", hud);
            gdc.RandomEventCtrl = Panel<RandomEventController>("RandomEvents", hud);
            gdc.actionsStatusListen = Thing<GameActionsStatusListener>("GameActionsStatusListener");
            gdc.LightsManager = Thing<LightsManager>("LightsManager");
            gdc.MapTextureChanger = Thing<MapTextureChanger>("MapTextureChanger");
            gdc.specialObjsController = Ctrl<ZalvaTor.HellArchitect.Map.UI.SpecialObjectsController>("SpecialObjectsController", OrderMapParts);
            gdc.specialObjsController.specialObjectsEvent = Assets.SpecialObjectsEvent;
            Fill(gdc.specialObjsController);
            Listen(gdc.specialObjsController.gameObject, Assets.DigEvent, gdc.specialObjsController.onDigAt);
            gdc.marksController = Ctrl<ZalvaTor.HellArchitect.Map.Marks.MapMarksController>("MapMarksController", OrderMapParts);
            gdc.marksController.spritesContainer = Assets.MarkSprites;
            gdc.decorsController = Overlay<ZalvaTor.HellArchitect.Map.Overlays.DecorationsOverlaysController>("DecorationsOverlay");
            gdc.lightsController = Overlay<ZalvaTor.HellArchitect.Map.Overlays.Lights2DController>("LightsOverlay");
            gdc.legendsOverlay = Overlay<ZalvaTor.HellArchitect.Map.Overlays.LegendsOverlay>("LegendsOverlay");
            gdc.DevilsOverlay = Overlay<ZalvaTor.HellArchitect.Map.Overlays.DevilsOverlayController>("DevilsOverlay");
            gdc.buldingsPanelOpenerController = Ctrl<BuldingsPanelOpenerController>("BuldingsPanelOpener", OrderUi);
            gdc.buldingsPanelOpenerController._keyBindingController = keyBindings;
            BuildBuildingPanel();
            Fill(gdc.buldingsPanelOpenerController);
        }

        static T Overlay<T>(string name) where T : BaseObject
        {
            var overlay = Ctrl<T>(name, OrderUi);
            Fill(overlay);
            return overlay;
        }

        /// <summary>A BaseObject made as a panel joins the controllers' manager too.</summary>
        static void Join(BaseObject b, int order)
        {
            b.objectsManager = Controllers;
            b.order = order;
        }

        /// <summary>The floating text over the map (resource gains): a TextMeshPro under a TextElement.</summary>
        static TextElement TextPrefab()
        {
            var go = StandIn.NewPrefab("Text3D");
            var text = go.AddComponent<TMPro.TextMeshPro>();
            var element = go.AddComponent<TextElement>();
            Set(element, ("text", text));
            return element;
        }
    }
}
