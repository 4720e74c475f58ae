using System.Linq;
using UnityEngine;
using Role = BaseConstruction.BuildingRole;
using Task = TaskByTypeImage.TaskByType;
using TaskType = HellProgressController.HellTaskType;

namespace Host
{
    /// <summary>
    /// The hell progress every scenario keeps: tasks (a talent each when their buildings work), a level per three talents
    /// (more room for sinners each, up to level 9, where the end goal opens), perks bought with talents, and the gate's
    /// sprite per level; and the buildings that the end goals count (HellProgressController.IsEndGoalDone).
    /// </summary>
    public static partial class Assets
    {
        public static HellProgressConfig HellProgress;
        /// <summary>
        /// The gate card's task pages, as its tabs group them (HellProgressCard2.TasksRefreshPage): three pages of
        /// buildings, then the flows, the tortures and the special task.
        /// </summary>
        public static HellProgressTask[][] HellTaskPages;
        /// <summary>The cafe (building 66, ten for the end goal Build10Cafe).</summary>
        public static SpriteConstruction Cafe;
        /// <summary>The tortures beside the rack (19 with it, for BuildAllTortures) and the ornaments (26 decorations with the two statues, for Build25Deco).</summary>
        public static SpriteConstruction[] MoreTortures, Ornaments;

        static void MakeHellProgress()
        {
            HellProgress = SceneKit.Asset<HellProgressConfig>("HellProgressConfig");
            HellProgress.TalentsPerLevel = 3;
            HellProgress.DefaultMaxSinners = 50;
            HellProgress.StartMaxSinners = 10;
            HellProgress.MaxSinnersPerLevel = 5;
            MakeEndGoalBuildings();
            int id = 5;
            HellProgressTask Next(int type, params BaseConstruction[] required) => HellTask(++id, type, required[0].constructionName, required);
            var buildings = new[] { Cafe, Oven, LordsMonument }.Concat(Ornaments.Take(13));
            var build = new[] { HellTask(1, TaskType.Build, "A place to wait", Limbo), HellTask(2, TaskType.Build, "Hall of fame", WallOfLegends) }
                .Concat(buildings.Select(b => Next(TaskType.Build, b))).ToArray();
            var flow = new[]
            {
                HellTask(3, TaskType.Flow, "Water to drinks", WaterPump, Bar), Next(TaskType.Flow, WaterPump, Cafe),
                Next(TaskType.Flow, MushroomFarm, Kitchen), Next(TaskType.Flow, MushroomFarm, WaterPump, Oven),
            };
            var torture = new[] { HellTask(4, TaskType.Torture, "A place of pain", Rack) }.Concat(MoreTortures.Take(5).Select(t => Next(TaskType.Torture, t))).ToArray();
            var special = HellTask(5, TaskType.Special, "A grand market", Market.desc.upgradeBuildingOption.desc.upgradeBuildingOption);
            special.CheckLevel = true;
            HellTaskPages = new[] { build.Take(6).ToArray(), build.Skip(6).Take(6).ToArray(), build.Skip(12).ToArray(), flow, torture, new[] { special } };
            HellProgress.AllTasks = HellTaskPages.SelectMany(page => page).ToArray();
            HellProgress.AllPerks = new[]
            {
                HellPerk(HellProgressPerkName.ImpHRAssistant, 1, "HR imp", "An imp at the gate exchanges a sinner for a new one, for blue crystals."),
                HellPerk(HellProgressPerkName.TheVoid, 3, "The void", "The edge of hell turns dark; sinners who love small spaces work harder."),
            };
            HellProgress.GateSprites = SceneKit.Sprites(10);
            HellProgress.GateSpritesHover = SceneKit.Sprites(10);
            HellProgress.LevelUpGateParticles = StandIn.NewPrefab("LevelUpGateParticles");
            HellProgress.OnFireParticles = StandIn.NewPrefab("OnFireParticles").AddComponent<Animator>();
        }

        /// <summary>
        /// The cafe (a drink for water), 18 tortures (a rack's work) and 24 ornaments, made in loops and numbered, each
        /// at the end of its category on the build panel.
        /// </summary>
        static void MakeEndGoalBuildings()
        {
            Cafe = Provide(66, "Cafe", Drink, CharacterNeedType.THIRST, ResourceType.WATER, 1, Task.NEED_THIRST);
            AddTo(Drink, Cafe);
            MoreTortures = new SpriteConstruction[18];
            for (int i = 0; i < MoreTortures.Length; i++)
            {
                MoreTortures[i] = Building(301 + i, Numbered("Torture", "Tortura", i + 1), Role.TORTURE, BuildingType.Type.TORTURE, 1, 2,
                    Cost((ResourceType.DIRT, 10), (ResourceType.METAL, 2)), Task.TORTURE);
                MoreTortures[i].productManagement.tortureType = Rack.productManagement.tortureType;
            }
            AddTo(Tortures, MoreTortures);
            Ornaments = new SpriteConstruction[24];
            for (int i = 0; i < Ornaments.Length; i++)
                Ornaments[i] = Building(401 + i, Numbered("Ornament", "Ozdoba", i + 1), Role.DECORATION, BuildingType.Type.DECORATION, 1, 1,
                    Cost((ResourceType.DIRT, 5)), Task.BUILD);
            AddTo(Decorations, Ornaments);
        }

        static HellProgressTask HellTask(int id, int type, string name, params BaseConstruction[] required)
        {
            var t = SceneKit.Asset<HellProgressTask>("HellProgressTask" + id);
            t.ID = id;
            t.Type = type;
            t.RequiredConstructions = required;
            t.ConstructionsForTab = required[0];
            t.Name = Loc("HellProgress", "Task" + id, name);
            t.Description = Loc("HellProgress", "Task" + id + "Desc", name + ".");
            t.Icon = SceneKit.BlankSprite;
            return t;
        }

        static HellProgressPerk HellPerk(HellProgressPerkName name, int talents, string title, string description)
        {
            var p = SceneKit.Asset<HellProgressPerk>("Perk_" + name);
            p.ID = (int)name;
            p.Talents = talents;
            p.Name = Loc("HellProgress", "Perk" + name, title);
            p.Description = Loc("HellProgress", "Perk" + name + "Desc", description);
            return p;
        }
    }
}
