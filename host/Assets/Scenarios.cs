/*
 * Builds the scenario assets and everything that lists or loads them, and guards the whole asset
 * build. Make runs MakeMap, MakeGameData and MakeScenarios once, in that order, because Scenario
 * reads Map and StartPos. Every public property calls Make first, so the first read of any of them
 * builds all the assets. MakeScenarios makes six scenarios through Scenario and links them. It
 * then fills the game's list, the menu's list, the sandbox maps, the scene loader and the save
 * version.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The scenarios and their lists (the game's and the menu's), the scene loader and the menu's shared data;
    /// and Make, which makes all the game's data assets once, in the order they refer to each other.
    /// </summary>
    public static partial class Assets
    {
        static ScenariosListConfig scenarios, menuScenarios;
        static SandboxRandomMapsHolderSO sandboxMaps;
        static SceneLoaderSO sceneLoader;
        static MenuUniversalData menuData;
        /// <summary>The version the saves are written with (and checked against when read).</summary>
        public static SavedGameVersionSO SaveVersion;
        static ScenarioConfig[] tutorials;
        static bool making;

        /// <summary>
        /// Each getter builds on demand. A getter read during a running build returns whatever is
        /// set so far, because Make then returns at once.
        /// </summary>
        public static ScenariosListConfig Scenarios { get { Make(); return scenarios; } }
        public static ScenariosListConfig MenuScenarios { get { Make(); return menuScenarios; } }
        public static SandboxRandomMapsHolderSO SandboxMaps { get { Make(); return sandboxMaps; } }
        public static SceneLoaderSO SceneLoader { get { Make(); return sceneLoader; } }
        public static MenuUniversalData MenuData { get { Make(); return menuData; } }
        /// <summary>The basic, intermediate and advanced tutorials.</summary>
        public static ScenarioConfig[] Tutorials { get { Make(); return tutorials; } }
        /// <summary>The scenario a new game starts when nothing else was chosen.</summary>
        public static ScenarioConfig DefaultScenario => Scenarios.scenarios[0];

        /// <summary>Makes every data asset of the game once (again after the engine was reset).</summary>
        public static void Make()
        {
            // scenarios is checked with Unity's object test, so a list destroyed by an engine
            // reset counts as absent and the build runs again. The making flag stops a nested call
            // made during the build from starting a second build.
            if (making || scenarios)
                return;
            making = true;
            var s = Settings;
            MakeMap();
            MakeGameData(s);
            MakeScenarios(s);
            making = false;
        }


        static ScenarioConfig Scenario(string name, string title, bool tutorial = false, bool sandbox = false)
        {
            var c = SceneKit.Asset<ScenarioConfig>(name);
            c.localization = Item("Scenario_" + name, title);
            c.descriptionLocalizationKey = "Scenario_" + name + "_Desc";
            Item(c.descriptionLocalizationKey, "A plain scenario: " + title + ".");
            c.DisplayNumberLocalizationKey = "Scenario_" + name + "_Number";
            Item(c.DisplayNumberLocalizationKey, title);
            c.previewImage = SceneKit.BlankSprite;
            c.ScenarioEndImage = SceneKit.BlankSprite;
            c.scenarioMap = Map;
            c.tutorial = tutorial;
            // sandbox and sandboxConfig are always set together.
            c.sandbox = c.sandboxConfig = sandbox;
            c.minCharacterSpawnInterval = 60f;
            c.maxCharacterSpawnInterval = 90f;
            c.maxCharactersCount = 20;
            // These are four spawn cells on StartPos's row, two on each side, leaving StartPos
            // itself free. StartPos (10, 5) gives (8, 5), (9, 5), (11, 5) and (12, 5).
            c._StartingPositions = new[]
            {
                new Vector2Int(StartPos.x - 2, StartPos.y), new Vector2Int(StartPos.x - 1, StartPos.y),
                new Vector2Int(StartPos.x + 1, StartPos.y), new Vector2Int(StartPos.x + 2, StartPos.y),
            };
            ScenarioData(c);
            return c;
        }


        static void MakeScenarios(HellSettings s)
        {
            var main = Scenario("Scenario_1", "The First Circle");
            main.elements = Goals(main.name);
            var tutorial = Scenario("Tutorial", "Tutorial", tutorial: true);
            var intermediate = Scenario("Tutorial_Intermediate", "Intermediate tutorial", tutorial: true);
            var advanced = Scenario("Tutorial_Advanced", "Advanced tutorial", tutorial: true);
            var prologue = Scenario("ScenarioData_Prolog", "Prologue");
            var sandbox = Scenario("ScenarioData_Sandbox", "Architect mode", sandbox: true);
            // The chain runs from the tutorial to main, and from main to the prologue.
            main.NextScenario = prologue;
            tutorial.NextScenario = main;
            TutorialSteps(tutorial, intermediate, advanced, prologue);
            tutorials = new[] { tutorial, intermediate, advanced };
            // These four are hidden from the menu; only main and the prologue go into the menu's
            // list.
            foreach (var t in new[] { tutorial, intermediate, advanced, sandbox })
                t.showInMenu = false;

            scenarios = SceneKit.Asset<ScenariosListConfig>("ScenariosList");
            scenarios.scenarios = new List<ScenarioConfig> { main, prologue, tutorial, intermediate, advanced, sandbox };
            menuScenarios = SceneKit.Asset<ScenariosListConfig>("MenuScenariosList");
            menuScenarios.scenarios = new List<ScenarioConfig> { main, prologue };
            MakeMapScenarios();
            sandboxMaps = SceneKit.Asset<SandboxRandomMapsHolderSO>("SandboxRandomMaps");
            sandboxMaps.SandboxRandomMaps.AddRange(ArchitectMaps());
            // This is set only after the maps are filled, because it replaces the Map that
            // Scenario set with the first random map. The list must therefore hold at least one
            // map.
            sandbox.scenarioMap = sandboxMaps.SandboxRandomMaps[0];
            sceneLoader = SceneKit.Asset<SceneLoaderSO>("SceneLoader");
            SceneKit.Set(sceneLoader, ("hellSettings", s), ("_sandbox", sandbox), ("_testScenarioToLoad", main));
            menuData = SceneKit.Asset<MenuUniversalData>("MenuUniversalData");
            SaveVersion = SceneKit.Asset<SavedGameVersionSO>("SavedGameVersionSO");
            // This save version matches the version that Game.Start gives StandIn.
            SceneKit.Set(SaveVersion, ("currentVersionOfTheGame", "1.0"));
            // The settings point at the main scenario.
            s.scenarioName = main.name;
            AchievementSteps(main);
        }
    }
}
