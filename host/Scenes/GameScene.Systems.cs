/*
 * Creates the game scene's shared controllers one after another, fills each with its assets and
 * settings, and stores each on a field of gdc, where the rest of the scene reaches it. Every
 * controller comes from Ctrl with a name and an order value. Most share OrderControllers, while
 * the scenario, tasks and research controllers take other values. Some fields are set by name
 * through Set. The artifacts, evil plant and battle royale controllers read mapLayers, so
 * mapLayers must already exist, with at least two tile layers, when BuildSystems runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    /// <summary>The game's controllers that no other area holds: scenario, time, audio, resources, tasks, devils ...</summary>
    public static partial class GameScene
    {
        static void BuildSystems()
        {
            // The scenario controller alone takes OrderScenario, and it gets the same sandbox map
            // asset that the main menu lists for architect mode.
            var scenario = Ctrl<ScenarioController>("ScenarioController", OrderScenario);
            scenario.sandboxRandomMaps = Assets.SandboxMaps;
            gdc.scenarioController = scenario;

            var resources = Ctrl<ResourcesController>("ResourcesController", OrderControllers);
            resources.resourceData = Assets.ResourcesData;
            resources.hellSettings = Assets.Settings;
            resources.textSettings = Assets.DigTexts;
            resources.noResourcesToBuildText = Assets.Loc("Resources", "NoResourcesToBuild", "Not enough resources to build");
            gdc.resourcesControl = resources;
            // Dig events reach resources.onDig through this listener, which sits on the resources
            // controller's own GameObject.
            Listen(resources.gameObject, Assets.DigEvent, resources.onDig);

            var audio = Ctrl<AudioManager>("AudioManager", OrderControllers);
            audio.settings = Assets.Audio;
            audio.audioSourcesPrewarmCount = 4;
            // The music player and both of its audio sources are components on the audio manager's
            // GameObject, so they are destroyed along with it.
            var music = audio.gameObject.AddComponent<MusicPlayer>();
            music.mainAudioSource = audio.gameObject.AddComponent<AudioSource>();
            music.optionalAudioSource = audio.gameObject.AddComponent<AudioSource>();
            audio.musicPlayer = music;
            audio.simAudioSetDistributor = audio.gameObject.AddComponent<SimAudioSetDistributor>();
            // The male and female lists each hold one set, and it is the same SimSounds set in
            // both, so every sim draws from the same sounds.
            audio.simAudioSetDistributor.maleAudioSets = new List<SimAudioSet> { Assets.SimSounds };
            audio.simAudioSetDistributor.femaleAudioSets = new List<SimAudioSet> { Assets.SimSounds };
            music.defaultPlaylist = Assets.Playlist;
            music.menuPlaylist = Assets.Silence;
            gdc.audioManager = audio;

            var timer = Ctrl<GameTimerControler>("GameTimerControler", OrderControllers);
            timer.gameSystem = system;
            gdc.timeController = timer;

            // Tasks take OrderControllers + 5, five above the other controllers. The urgent-needs
            // middleware gets its own field, and the subpriority middleware is appended to the
            // middlewares list.
            var tasks = Ctrl<TasksController>("TasksController", OrderControllers + 5);
            tasks.urgentNeedsMiddleware = Asset<UrgentNeedMiddleware>("UrgentNeedMiddleware");
            tasks.middlewares.Add(Asset<SubpriorityMiddleware>("SubpriorityMiddleware"));
            gdc.tasksController = tasks;

            var hellProgress = Ctrl<HellProgressController>("HellProgressController", OrderControllers);
            gdc.hellProgressController = hellProgress;

            var devils = Ctrl<DevilsController>("DevilsController", OrderControllers);
            devils.hellSettings = Assets.Settings;
            devils.devilsPerScenario = Assets.DevilsPerScenario;
            devils.devilNames.AddRange(new[] { "Azazel", "Belial", "Mammon" });
            gdc.DevilsManager = devils;

            gdc.SimLightsManager = Add<SimLightsManager>("SimLightsManager");

            var artifacts = Ctrl<ArtifactsController>("ArtifactsController", OrderControllers);
            Set(artifacts, ("_DataSO", Assets.Artifacts));
            // Indices 0 and 1 require mapLayers.tileLayers to hold at least two layers. With
            // fewer, this line throws before the controller is stored on gdc.
            artifacts._LayerGround1 = mapLayers.tileLayers[0];
            artifacts._LayerGround2 = mapLayers.tileLayers[1];
            artifacts._LayerGroundEmpty = Assets.Empty;
            artifacts._LayerGroundSoil = Assets.Soil;
            Fill(artifacts);
            gdc.ArtifactsController = artifacts;

            gdc.EvilPlantController = Ctrl<EvilPlantController>("EvilPlantController", OrderControllers);
            // The evil plant and battle royale controllers each get their own map layer, built
            // from SoilCells under mapLayers and set into _MapLayer by name.
            Set(gdc.EvilPlantController, ("_MapLayer", Layer<EvilPlantMapLayer>("EvilPlantLayer", Assets.SoilCells, mapLayers.transform)));
            gdc.BattleRoyaleController = Ctrl<BattleRoyaleController>("BattleRoyaleController", OrderControllers);
            // darkGroundType and redGroundType both take Assets.Empty, the same ground the
            // artifacts controller uses as its empty layer.
            Set(gdc.BattleRoyaleController, ("_MapLayer", Layer<BattleRoyaleMapLayer>("BattleRoyaleLayer", Assets.SoilCells, mapLayers.transform)),
                ("darkGroundType", Assets.Empty), ("redGroundType", Assets.Empty));
            gdc.marketController = Ctrl<MarketController>("MarketController", OrderControllers);
            // The research controller alone uses OrderUi + 5 rather than a controller order.
            gdc.researchController = Ctrl<ZalvaTor.HellArchitect.ResearchModule.ResearchTechController>("ResearchTechController", OrderUi + 5);
        }
    }
}
