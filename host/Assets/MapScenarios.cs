using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

namespace Host
{
    /// <summary>
    /// The map mechanics' data and the two scenarios that hold them. "Scenario2" (the crystals' map): the evil plant
    /// spreading from the cave's right end, the great crystal to dig out, then a crystal mine to build. "Scenario3" (the
    /// first map; the save keeps the fuse box of the scenarios so named): the water rising from under the map, the battle
    /// royale's darkness closing in from the edges, the buried fuse box to dig out, charge and switch on, which drains the
    /// water. Also the evil plant's and battle royale's tiles, and the list of all buildings (those placed only by a
    /// scenario or a machine too).
    /// </summary>
    public static partial class Assets
    {
        /// <summary>The evil plant's tiles: per plant type (0..3), a tile per growth stage (1..5).</summary>
        public static EvilPlantMapLayer.EvilPlantTiles[] EvilPlantTiles;
        public static MapCell DarkTile, RedTile;

        /// <summary>The mechanics' data, once the game data they build on is made.</summary>
        static void MakeMechanics(HellSettings s)
        {
            MakeWater(s);
            MakeFuseBox();
            MakeCrystals();
            MakeWreckingBall();
            var stages = new TileBase[5];
            for (int i = 0; i < stages.Length; i++)
                stages[i] = MapTile("EvilPlant" + (i + 1), Color.Lerp(Color.green, Color.black, i / 5f));
            EvilPlantTiles = new EvilPlantMapLayer.EvilPlantTiles[4];
            for (int i = 0; i < EvilPlantTiles.Length; i++)
                EvilPlantTiles[i].Tiles = stages;
            DarkTile = MapTile("BattleRoyaleDark", Color.black);
            RedTile = MapTile("BattleRoyaleRed", Color.red);

            var all = SceneKit.Asset<ConstructionsHolder>("AllBuildings");
            all.gate = Gate;
            all.buildings = new List<ConstructionsHolder.BuildingsGroup>(Buildings.buildings) { Group(0, "Special", FuseBox, GreatCrystal) }.ToArray();
            SceneKit.Set(s, ("allBuildings", all));
        }

        static MapCell MapTile(string name, Color color)
        {
            var tile = SceneKit.Asset<MapCell>(name);
            tile.sprite = SceneKit.BlankSprite;
            tile.color = color;
            return tile;
        }

        /// <summary>Scenario2 and Scenario3, after the first ones in the game's and the menu's lists.</summary>
        static void MakeMapScenarios()
        {
            var overgrown = Scenario("Scenario2", "The Overgrown Circle");
            overgrown.scenarioMap = CrystalMap();
            overgrown.startingConstructions.Add(At(GreatCrystal, 8));
            var plant = SceneKit.Asset<EvilPlantConfig>("EvilPlantConfig");
            plant.StartSpawnX = StartPos.x + 11;
            plant.StartSpawnY = StartPos.y + 2;
            plant.StartSpawnRange = 3;
            plant.StartSpawnAmount = 4;
            plant.GrowUpChance = 0.5f;
            plant.GrowUpStepMin = 5f;
            plant.GrowUpStepMax = 10f;
            plant.WiltChance = 0.3f;
            plant.WiltStepMin = 5f;
            plant.WiltStepMax = 10f;
            overgrown.evilPlantConfig = plant;
            var mine = SceneKit.Asset<ScenarioConditionBuild>("Scenario2_Mine");
            mine.building = CrystalMine;
            mine.value = 1;
            mine.localization = Item("Scenario2_MineGoal", "Build a crystal mine");
            overgrown.elements = new List<ScenarioElement> { GreatCrystalTask("Scenario2_GreatCrystal"), GoalTask("Scenario2_Task2", "Green riches", mine) };

            var drowned = Scenario("Scenario3", "The Drowned Circle");
            // A rack stands by the buried fuse box, to charge it.
            drowned.startingConstructions.Add(At(Rack, 1));
            var royale = SceneKit.Asset<BattleRoyaleConfig>("BattleRoyaleConfig");
            royale.StepTime = 30f;
            drowned.battleRoyaleConfig = royale;
            var fuse = FuseTask("Scenario3_Fuse");
            fuse.winAction = WaterFlow("Scenario3_Drain", -2f);
            drowned.elements = new List<ScenarioElement> { SpawnWater("Scenario3_Water"), BuryFuseBox("Scenario3_FuseBox"), fuse };

            scenarios.scenarios.AddRange(new[] { overgrown, drowned });
            menuScenarios.scenarios.AddRange(new[] { overgrown, drowned });
        }
    }
}
