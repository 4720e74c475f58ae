using System.Collections.Generic;
using UnityEngine;
using ZalvaTor.HellArchitect.Map.Types;
using Role = BaseConstruction.BuildingRole;
using Task = TaskByTypeImage.TaskByType;

namespace Host
{
    /// <summary>
    /// The crystals: the crystal mine (a CRYSTALS building; built, it unlocks digging green crystals, its next level blue
    /// ones), the great crystal (a building whose cells are dug out as green crystal, made diggable by the
    /// DiggableCrystalComponentAdder that its scenario spawns), the Crystal of Power found in a map's special object, and
    /// the map of crystals: the first map's cave, its resources laid again with green and blue crystals.
    /// </summary>
    public static partial class Assets
    {
        public static SpriteConstruction CrystalMine, GreatCrystal;
        public static BoolVariable GreatCrystalDug;
        public static MapSpecialCrystalOfPower CrystalOfPower;
        static GameObject greatCrystalDigging;

        static void MakeCrystals()
        {
            CrystalMine = Building(15, "Crystal mine", Role.CRYSTALS, BuildingType.Type.SPECIAL, 2, 2, Cost((ResourceType.DIRT, 20)), Task.BUILD);
            var mine2 = Building(16, "Crystal mine", Role.CRYSTALS, BuildingType.Type.SPECIAL, 2, 2, Cost((ResourceType.DIRT, 20)), Task.BUILD);
            mine2.name = "CrystalMine2";
            CrystalMine.desc.upgradeBuildingOption = mine2;
            foreach (var mine in new[] { CrystalMine, mine2 })
                mine.canBeUsedByCharacter = mine.canByUsedDirectlyByPlayer = false;
            var research = System.Array.Find(Buildings.buildings, g => g.category == Research);
            research.constructions = new List<ConstructionsHolder.ConstructionLevelGroup>(research.constructions)
            {
                new ConstructionsHolder.ConstructionLevelGroup { constructions = new[] { CrystalMine, mine2 } },
            }.ToArray();

            GreatCrystal = Building(1101, "Great crystal", Role.DEFAULT, BuildingType.Type.SPECIAL, 1, 2, Cost(), Task.BUILD);
            GreatCrystal.lockDeconstruction = true;
            GreatCrystalDug = SceneKit.Asset<BoolVariable>("GreatCrystalDug");
            greatCrystalDigging = StandIn.NewPrefab("GreatCrystalDigging");
            var adder = greatCrystalDigging.AddComponent<DiggableCrystalComponentAdder>();
            adder.isDestroyed = GreatCrystalDug;
            adder.GroundType = GreenCrystal;
            adder.AmountValue = 10;
            adder.DigPointsValue = 60;
            adder.Construction = GreatCrystal;

            CrystalOfPower = SceneKit.Asset<MapSpecialCrystalOfPower>("CrystalOfPower");
            CrystalOfPower.name_ = "Crystal of Power";
            CrystalOfPower.type_ = MapSpecialObjectData.SpecialType.Crystal;
            CrystalOfPower.modifierToAdd = ModifiersData.crystalOfPower;
        }

        /// <summary>
        /// The first map's cave with its resources laid again, green and blue crystals among them; the map editor put a
        /// special object in the rock under the cave's floor, at (50, 49).
        /// </summary>
        static MapDataInfo CrystalMap()
        {
            var grid = Grid("CrystalsGrid", 7);
            var generator = grid.generator;
            generator.additionalGrounds = new List<BaseMapGenerator.GroundTypeForAddInfo>(generator.additionalGrounds)
            {
                Group(GreenCrystal, 6, 10, 2, 3), Group(BlueCrystal, 8, 14, 1, 2),
            }.ToArray();
            generator.updateResources();
            grid.grid[StartPos.x * MapSize + StartPos.y - 1].specialObject = 1;
            var map = SceneKit.Asset<MapDataInfo>("CrystalsMap");
            map.settings = Settings;
            map.map = grid;
            return map;
        }

        /// <summary>The great crystal's task: dug out (its scenario makes it diggable when the task starts), it goes.</summary>
        static ScenarioTask GreatCrystalTask(string name)
        {
            var dug = SceneKit.Asset<ScenarioConditionBoolListener>(name + "_Dug");
            dug._boolVariable = GreatCrystalDug;
            dug._passOnTrue = true;
            dug.localization = Item(name + "_DugGoal", "Dig out the great crystal");
            var task = GoalTask(name, "The great crystal", dug);
            var spawn = SceneKit.Asset<ScenarioAction_SpawnPrefab>(name + "_Diggable");
            spawn.PrefabToSpawn = greatCrystalDigging;
            task.actionOnActivate = spawn;
            var destroy = SceneKit.Asset<ScenarioActionDestroyBuildings>(name + "_Destroy");
            destroy._constructions = new[] { GreatCrystal };
            task.winAction = destroy;
            return task;
        }
    }
}
