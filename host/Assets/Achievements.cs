using Steamworks;

namespace Host
{
    /// <summary>
    /// The Steam achievements and the scenario steps that feed them: the suffering collected overall (its stat,
    /// STAT_GLOBAL_SUFFERING, unlocks ACH_COLLECT_OVERALL_SUFFERING_666 on Steam at 666), every building built and every
    /// tech researched in the architect mode (the sandbox), and the three tutorials finished (each tutorial's last step
    /// adds 1 to its stat); the first scenario's last step unlocks its own achievement.
    /// </summary>
    public static partial class Assets
    {
        public const string SufferingStat = "STAT_GLOBAL_SUFFERING", SufferingAchievement = "ACH_COLLECT_OVERALL_SUFFERING_666";
        static Achievment[] achievements;

        /// <summary>The achievement assets that AchievmentsController drives.</summary>
        public static Achievment[] Achievements => achievements != null && achievements[0] ? achievements : achievements = MakeAchievements();

        static Achievment[] MakeAchievements()
        {
            // The app's settings on Steam: this achievement follows its stat.
            SteamUserStats.SetAchievementProgressStat(SufferingAchievement, SufferingStat, 666);
            var suffering = SceneKit.Set(SceneKit.Asset<CollectResourceAchievment>("CollectOverallSufferingAchievment"),
                ("_apiName", SufferingAchievement), ("_apiResourceStatName", SufferingStat), ("_resourceType", ResourceType.SUFFERING), ("_amountToCollect", 666));
            var tutorials = SceneKit.Set(SceneKit.Asset<CompleteTutorialAchievment>("CompleteTutorialAchievment"), ("_apiName", "ACH_COMPLETE_ALL_TUTORIALS"),
                ("_tutorialConfigs", Tutorials), ("_tutorialStats", System.Array.ConvertAll(Tutorials, TutorialStat)));
            var sandbox = Scenarios.GetScenario("ScenarioData_Sandbox");
            var built = SceneKit.Set(SceneKit.Asset<ConstructAllScenarioBuildingsAchievment>("ConstructAllSandboxBuildingsAchievment"),
                ("_apiName", "ACH_CONSTRUCT_ALL_SANDBOX_BUILDINGS"), ("_scenarioToWorkWith", sandbox));
            var researched = SceneKit.Set(SceneKit.Asset<ResearchAllScenarioTechAchievment>("ResearchAllSandboxTechAchievment"),
                ("_apiName", "ACH_RESEARCH_ALL_SANDBOX_TECH"), ("_scenarioToWorkWith", sandbox));
            return new Achievment[] { suffering, tutorials, built, researched };
        }

        static string TutorialStat(ScenarioConfig tutorial) => "STAT_" + tutorial.name.ToUpperInvariant() + "_COMPLETED";

        /// <summary>The steps that reach Steam: each tutorial ends by adding 1 to its stat, the first scenario by unlocking its achievement.</summary>
        static void AchievementSteps(ScenarioConfig main)
        {
            foreach (var tutorial in tutorials)
                tutorial.elements.Add(SceneKit.Set(SceneKit.Asset<ScenarioAction_SetSteamStat>(tutorial.name + "_SteamStat"),
                    ("_apiStatName", TutorialStat(tutorial)), ("_amountToChange", 1)));
            main.elements.Add(SceneKit.Set(SceneKit.Asset<ScenaroActionUnlockAchievment>(main.name + "_Achievment"),
                ("_apiAchivmentName", "ACH_COMPLETE_" + main.name.ToUpperInvariant())));
        }
    }
}
