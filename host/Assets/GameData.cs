using System.Collections.Generic;
using ZalvaTor.HellArchitect.Difficulty;

namespace Host
{
    /// <summary>The data of the game's jobs, made in the order they refer to each other; each area in its own file.</summary>
    public static partial class Assets
    {
        public static DifficultyManager Difficulty;
        /// <summary>The game scene's own input actions (pointer, map mouse buttons); the InputSystem asset is InputActions.</summary>
        public static UnityEngine.InputSystem.InputActionAsset SceneActions;

        public static MapActionType ActionType(string name, ActionPanelUI.ActionPanelState button)
        {
            var t = SceneKit.Asset<MapActionType>("MapAction_" + name);
            t.highlightActionButton = button;
            return t;
        }

        static void MakeGameData(HellSettings s)
        {
            Difficulty = SceneKit.Asset<DifficultyManager>("DifficultyManager");
            SceneKit.Set(Difficulty, ("_Data", new[]
            {
                DifficultyLevel(DifficultyName.Heaven, 1.5f, 0.75f), DifficultyLevel(DifficultyName.Hell, 1f, 1f),
                DifficultyLevel(DifficultyName.Inferno, 0.75f, 1.25f),
            }));
            MakeAudio(s);
            MakeResources();
            MakeCharacters(s);
            MakeBuildings(s);
            MakeLegends();
            MakeContent();
            MakeArtifacts();
            MakeMarket();
            MakeNotifications();
            MakeResearch();
            MakeRandomEvents();
            GlowGroup = SceneKit.Asset<MapRandomSpriteGroup>("GlowGroup");
            GlowGroup.usedMap = Map;
            MakeMechanics(s);
            MakeHellProgress();
        }

        public static MapRandomSpriteGroup GlowGroup;

        /// <summary>A building on the start cave's floor, x cells right of the start.</summary>
        static ConstructionPosition At(SpriteConstruction building, int x) =>
            new ConstructionPosition { costruction = building, position = new UnityEngine.Vector2(StartPos.x + x, StartPos.y) };

        /// <summary>What a scenario takes from the game data.</summary>
        static void ScenarioData(ScenarioConfig c)
        {
            c.availableBuildings = Buildings;
            c.spriteGlowGroup = GlowGroup;
            c.scenarioPlaylist = Playlist;
            c.mapArtifacts = ArtifactsOnMap();
            c.marketConfig = MarketConfig;
            c.researchTechTree = ResearchTree;
            c.hellProgressConfig = HellProgress;
            c.startingCharacters = new[] { Sinners.characters[0], Sinners.characters[1], Sinners.characters[2] };
            // The start cave holds a building for each need and a farm; the sinners stand between them. The cave's floor
            // row runs from x - 11 to x + 10 (its corners are rock). The gate the sinners come through hangs from its ceiling.
            c.startingConstructions = new List<ConstructionPosition>
            {
                At(Bar, -11), At(Bed, -10), At(Toilet, -9), At(Market, -8), At(Altar, -5), At(MushroomFarm, 3), At(Canteen, 5),
                At(Whiteboard, 6), At(SummoningCircle, 9),
                new ConstructionPosition { costruction = Gate, position = new UnityEngine.Vector2(StartPos.x - 1, StartPos.y + 2) },
            };
            c.startingRandomCharacters = new CharacterParameters[0];
            c.startingResources = new List<ResourceValue>
            {
                new ResourceValue { type = ResourceType.DIRT, value = 100 }, new ResourceValue { type = ResourceType.COAL, value = 20 },
                new ResourceValue { type = ResourceType.METAL, value = 10 }, new ResourceValue { type = ResourceType.MUSHROOMS, value = 20 },
                new ResourceValue { type = ResourceType.WATER, value = 20 }, new ResourceValue { type = ResourceType.GREEN_CRYSTAL, value = 10 },
                new ResourceValue { type = ResourceType.SUFFERING, value = 50 }, new ResourceValue { type = ResourceType.BLUE_CRYSTALS, value = 100 },
                new ResourceValue { type = ResourceType.ESSENCE, value = 400 },
            };
        }

        static DifficultyData DifficultyLevel(DifficultyName name, float dig, float needs)
        {
            var d = SceneKit.Asset<DifficultyData>(name.ToString());
            d.Name = name;
            d.DigResourcesMultiplier = dig;
            d.NeedsMultiplier = needs;
            d.SuperStarTime = 30f;
            return d;
        }
    }
}
