using UnityEngine;

namespace Host
{
    /// <summary>
    /// The hell progress every scenario keeps: tasks (a talent each when their buildings work), a level per three talents
    /// (more room for sinners each), perks bought with talents, and the gate's sprite per level.
    /// </summary>
    public static partial class Assets
    {
        public static HellProgressConfig HellProgress;

        static void MakeHellProgress()
        {
            HellProgress = SceneKit.Asset<HellProgressConfig>("HellProgressConfig");
            HellProgress.TalentsPerLevel = 3;
            HellProgress.DefaultMaxSinners = 50;
            HellProgress.StartMaxSinners = 10;
            HellProgress.MaxSinnersPerLevel = 5;
            HellProgress.AllTasks = new[]
            {
                HellTask(1, HellProgressController.HellTaskType.Build, "A place to wait", Limbo),
                HellTask(2, HellProgressController.HellTaskType.Build, "Hall of fame", WallOfLegends),
                HellTask(3, HellProgressController.HellTaskType.Flow, "Water to drinks", WaterPump, Bar),
                HellTask(4, HellProgressController.HellTaskType.Torture, "A place of pain", Rack),
                HellTask(5, HellProgressController.HellTaskType.Special, "A grand market", Market.desc.upgradeBuildingOption.desc.upgradeBuildingOption),
            };
            HellProgress.AllTasks[4].CheckLevel = true;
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
