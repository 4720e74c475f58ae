using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// The game scene "HellArchitect_Dev" (build index 3): the GlobalDataContainer that the game's scripts reach
    /// everything through, the GameSystem loop with its managers, and per area (the other GameScene.*.cs files) the
    /// map, characters, buildings, input, camera, HUD and the other controllers, with their fields set as the scene did.
    /// </summary>
    public static partial class GameScene
    {
        /// <summary>Init order of the controllers (lower first): what the map needs before the scenario starts.</summary>
        public const int OrderInput = 0, OrderMap = 10, OrderMapParts = 20, OrderManagers = 30, OrderControllers = 40,
            OrderScenario = 60, OrderUi = 80;

        static GlobalDataContainer gdc;
        static GameSystem system;
        static RectTransform canvas;
        /// <summary>The pause menu's panel (hotkeys are off while it shows).</summary>
        static GameObject pausePanel;

        /// <summary>The GameSystem's managers: the controllers, then the characters. Assets, so prefabs can name them.</summary>
        public static ObjectsManager Controllers, Characters;

        public static void Build()
        {
            Assets.Make();
            if (!Controllers)
            {
                Controllers = Asset<ObjectsManager>("ControllersManager");
                Characters = Asset<ObjectsManager>("CharactersManager");
            }
            var settings = Assets.Settings;
            Set(Add<ScenariosInitializer>("ScenariosInitializer"), ("_List", Assets.Scenarios), ("_MenuList", Assets.MenuScenarios));

            gdc = Add<GlobalDataContainer>("GlobalDataContainer");
            gdc.prodSettings = gdc.debugSettings = settings;
            gdc.gameTexts = Assets.Texts;
            gdc.audioSettings = Assets.Audio;
            gdc.OutlineColor = Color.red;
            gdc.NormalColor = Color.white;
            gdc.difficultyManager = Assets.Difficulty;

            system = Add<GameSystem>("GameSystem");
            system.managers.Add(Controllers);
            system.managers.Add(Characters);

            canvas = Canvas();
            // The HUD sits where a screen-space canvas has it: its origin at the screen's centre (pointer pixels).
            canvas = Ui("Screen", canvas);
            canvas.localPosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            BuildTexts();
            BuildCamera();
            BuildMap();
            BuildBuildings();
            BuildCharacters();
            BuildSystems();
            BuildInput();
            BuildHud();
            BuildUiScale();
            BuildScenarioParts();
            BuildMechanics();
            // The key bindings name the scene's controllers and panels, which all exist now.
            Set(keyBindings, ("timeController", gdc.timeController), ("mapInteractionController", mapInteraction),
                ("constructionsController", constrController), ("priorityController", gdc.mapTaskPriorityController), ("simListPanel", charsMgr.simList), ("resourceInfoUI", resourcesPanel));
            saveLoad.resources = gdc.resourcesControl;
            saveLoad.charsManager = charsMgr;
            saveLoad.constrManager = constrMgr;
            saveLoad.constructions = Assets.Buildings;
            saveLoad.researchController = gdc.researchController;
            saveLoad.charsInstancer = instancer;
            saveLoad.grounds = new[] { Assets.Empty, Assets.Soil, Assets.Metal, Assets.Coal, Assets.GreenCrystal, Assets.BlueCrystal };
            saveLoad.decors = new DecorationType[0];
            keyBindings.pausePanel = pausePanel;
            keyBindings.PriorityOverlay = Ui("PriorityOverlay", hud, active: false).gameObject;
            Fill(keyBindings);
        }

        /// <summary>A controller driven by the GameSystem: it joins the controllers' manager with the given init order.</summary>
        static T Ctrl<T>(string name, int order, Transform parent = null) where T : BaseObject
        {
            var c = Add<T>(name, parent);
            c.objectsManager = Controllers;
            c.order = order;
            return c;
        }

        /// <summary>A GameEventListener on the object that calls the handler when the event is raised.</summary>
        static void Listen(GameObject go, GameEvent e, UnityEngine.Events.UnityAction<EventParams> handler)
        {
            var l = go.AddComponent<GameEventListener>();
            l.gameEvent = e;
            l.response.AddListener(handler);
        }
    }
}
