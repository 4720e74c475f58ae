/*
 * Debug component that polls keys every frame while Steam is initialized. J adds 5 to a test stat
 * and stores it, K reads that stat, and L unlocks an achievement. F8 resets all stats and
 * achievements. Each action is wrapped in try/catch, and results and failures are reported with
 * Debug.LogError.
 */
using UnityEngine;
using Steamworks;

public class TESTSteamAchievmentManager : MonoBehaviour
{
    private string _statToTest = "STAT_GLOBAL_SUFFERING";

    void Update()
    {
        if (!SteamManager.Initialized)
            return;
        TestAchievments();
    }

    private void TestAchievments()
    {
        TestSetStat();
        TestGetStat();
        TestSetAchievment();
        TestResetAchievment();
    }

    /// <summary>
    /// The result of GetStat is ignored, so a failed read still adds 5 to whatever value teststat
    /// holds.
    /// </summary>
    private void TestSetStat()
    {
        if (!Input.GetKeyDown(KeyCode.J))
            return;
        try
        {
            int teststat;
            SteamUserStats.GetStat(_statToTest, out teststat);
            teststat += 5;
            SteamUserStats.SetStat(_statToTest, teststat);
            SteamUserStats.StoreStats();
            Debug.LogError($"Stat stored succesfully with value of {teststat}");
        }
        catch { Debug.LogError("Cant Set Stat"); }
    }
    private void TestGetStat()
    {
        if (!Input.GetKeyDown(KeyCode.K))
            return;
        try
        {
            int teststat = 0;
            SteamUserStats.GetStat(_statToTest, out teststat);
            Debug.LogError($"Stat read succesfully with value of {teststat}");
        }
        catch { Debug.LogError("Cant Get Stat"); }
    }
    /// <summary>
    /// The unlock depends on the state of ACH_TEST1, but the call sets
    /// ACH_COLLECT_OVERALL_SUFFERING_666.
    /// </summary>
    private void TestSetAchievment()
    {
        if (!Input.GetKeyDown(KeyCode.L))
            return;
        try
        {
            bool ach = false;
            SteamUserStats.GetAchievement("ACH_TEST1", out ach);
            if (!ach)
            {
                SteamUserStats.SetAchievement("ACH_COLLECT_OVERALL_SUFFERING_666");
                SteamUserStats.StoreStats();
                Debug.LogError($"Achievment stored succsesfully");
            }
        }
        catch { Debug.LogError("Cant Set Achievment"); }
    }
    /// <summary>
    /// Unlike the other tests, this does not call StoreStats after the reset.
    /// </summary>
    private void TestResetAchievment()
    {
        if (!Input.GetKeyDown(KeyCode.F8))
            return;
        try
        {
            SteamUserStats.ResetAllStats(true);
            Debug.LogError($"Stats Reset");
        }
        catch { Debug.LogError("Cant Reset achievment"); }
    }
}
