using static Host.SceneKit;

namespace Host
{
    /// <summary>The Steam achievements: AchievmentsController beside the scene's SteamAchievmentHandler, and the developers' test keys (TESTSteamAchievmentManager), only with the start's `--steam-test`.</summary>
    public static partial class GameScene
    {
        static void BuildAchievements(SteamAchievmentHandler handler)
        {
            var achievements = handler.gameObject.AddComponent<AchievmentsController>();
            Join(achievements, OrderControllers);
            Set(achievements, ("_achievments", Assets.Achievements), ("_achievmentHandler", handler));
            if (Game.SteamTestKeys)
                Add<TESTSteamAchievmentManager>("TESTSteamAchievmentManager");
        }
    }
}
