/*
 * Gives game and console commands access to Steam stats and achievements. On Awake it registers
 * itself in GlobalDataContainer if that slot is empty, registers its command handlers, and
 * requests the current stats. On destroy it unregisters the handlers and stores stats. Every
 * method that checks SteamManager.Initialized returns false or does nothing when Steam is not
 * running.
 */
using Opencoding.CommandHandlerSystem;
using Steamworks;
using UnityEngine;

public class SteamAchievmentHandler : MonoBehaviour
{
    void Awake()
    {
        if(!GlobalDataContainer.It.SteamAchievmentHandler)
            GlobalDataContainer.It.SteamAchievmentHandler = this;
        CommandHandlers.RegisterCommandHandlers(this);
        if (!SteamManager.Initialized)
            return;
        SteamUserStats.RequestCurrentStats();
    }
    void OnDestroy()
    {
        CommandHandlers.UnregisterCommandHandlers(this);
        if (!SteamManager.Initialized)
            return;
        SteamUserStats.StoreStats();
    }

    /// <summary>
    /// Reads the achievement first. It sets and stores only when the achievement is not yet
    /// unlocked. The result is true whether the achievement was already unlocked or has just been
    /// set, and false if Steam is down or the read fails.
    /// </summary>
    [CommandHandler]
    public bool SetAchievment(string achievmentAPIName)
    {
        if (!SteamManager.Initialized)
            return false;
        bool achieved = false;
        if (!SteamUserStats.GetAchievement(achievmentAPIName, out achieved))
            return false;
        if (!achieved)
        {
            achieved = SteamUserStats.SetAchievement(achievmentAPIName);
            SteamUserStats.StoreStats();
        }
        return achieved;
    }
    /// <summary>
    /// A failed read is not told apart from a locked achievement; both return false.
    /// </summary>
    public bool IsAchieved(string apiName)
    {
        if (!SteamManager.Initialized)
            return false;
        bool isAchieved = false;
        SteamUserStats.GetAchievement(apiName, out isAchieved);
        return isAchieved;
    }

    /// <summary>
    /// With incrementByValue, stat 10 and value 5 gives 15; otherwise the stat becomes 5. The value
    /// is only set locally: StoreStats runs through SaveDataToSteam or OnDestroy.
    /// </summary>
    [CommandHandler]
    public bool SetFloatStat(string apiStatName, float value, bool incrementByValue = false)
    {
        if (!SteamManager.Initialized)
            return false;
        float stat = 0;
        if (!SteamUserStats.GetStat(apiStatName, out stat))
            return false;
        stat = (incrementByValue) ? stat += value : value;
        return SteamUserStats.SetStat(apiStatName,stat);
    }

    [CommandHandler]
    public bool SetIntStat(string apiStatName, int value, bool incrementByValue = false)
    {
        if (!SteamManager.Initialized)
            return false;
        int stat = 0;
        if (!SteamUserStats.GetStat(apiStatName, out stat))
            return false;
        stat = (incrementByValue) ? stat += value : value;
        return SteamUserStats.SetStat(apiStatName, stat);
    }

    /// <summary>
    /// Unlike the setters, this does not check SteamManager.Initialized, and it ignores the success
    /// result of GetStat.
    /// </summary>
    public int GetIntStat(string apiStatName)
    {
        int stat = 0;
        SteamUserStats.GetStat(apiStatName, out stat);
        return stat;
    }

    [CommandHandler]
    public void SaveDataToSteam()
    {
        SteamUserStats.StoreStats();
    }

    [CommandHandler]
    void LogFloatStat(string apiStatName)
    {
        float stat = 0;
        SteamUserStats.GetStat(apiStatName, out stat);
    }

    [CommandHandler]
    void LogIntStat(string apiStatName)
    {
        int stat = 0;
        SteamUserStats.GetStat(apiStatName, out stat);
    }

    [CommandHandler]
    void LogAchievment(string apiName)
    {
        bool ach = false;
        SteamUserStats.GetAchievement(apiName, out ach);
    }

    /// <summary>
    /// Passing true to ResetAllStats also clears achievements, and the reset is stored right away.
    /// </summary>
    [CommandHandler]
    private void ResetAllAchievments()
    {
        if (!SteamManager.Initialized)
            return;
        SteamUserStats.ResetAllStats(true);
        SteamUserStats.StoreStats();
    }
}
