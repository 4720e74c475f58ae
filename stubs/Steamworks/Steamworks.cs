// Stand-in for Steamworks.NET (Steamworks) and its sample SteamManager: a running Steam client that keeps the player's achievements and stats in a file.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>Steam is a host program here, and its client counts as running.</summary>
public class SteamManager : MonoBehaviour
{
    public static bool Initialized => true;
}

namespace Steamworks
{
    [Serializable]
    public struct AppId_t
    {
        public uint m_AppId;

        public AppId_t(uint value)
        {
            m_AppId = value;
        }
    }

    public static class SteamApps
    {
        static readonly HashSet<uint> installedForTest = new HashSet<uint>();

        /// <summary>A purchase check: false unless a test has called SetDlcInstalledForTest.</summary>
        public static bool BIsDlcInstalled(AppId_t appID) => installedForTest.Contains(appID.m_AppId);

        /// <summary>For tests only: marks a DLC as owned (or not) for this process.</summary>
        public static void SetDlcInstalledForTest(AppId_t appID, bool installed)
        {
            if (installed)
                installedForTest.Add(appID.m_AppId);
            else
                installedForTest.Remove(appID.m_AppId);
        }
    }

    public static class SteamFriends
    {
        public static string GetPersonaName() => Environment.UserName;
    }

    /// <summary>
    /// The user's achievements and stats. As with Steam, reads and writes fail until RequestCurrentStats has loaded them;
    /// StoreStats keeps them in steam_stats.json under Application.persistentDataPath, and unlocks an achievement whose
    /// progress stat has reached its value (as Steam does with the app's achievements that follow a stat).
    /// </summary>
    public static class SteamUserStats
    {
        class Stats
        {
            public Dictionary<string, bool> achievements = new Dictionary<string, bool>();
            public Dictionary<string, int> intStats = new Dictionary<string, int>();
            public Dictionary<string, float> floatStats = new Dictionary<string, float>();
        }

        static Stats stats;
        static readonly Dictionary<string, (string stat, int value)> progressStats = new Dictionary<string, (string, int)>();

        /// <summary>Not Steamworks' API: the app's settings on Steam (given by the start), an achievement unlocked once a stat reaches a value.</summary>
        public static void SetAchievementProgressStat(string achievement, string stat, int value) => progressStats[achievement] = (stat, value);

        static string FilePath => Path.Combine(Application.persistentDataPath, "steam_stats.json");

        public static bool RequestCurrentStats()
        {
            stats = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Stats>(File.ReadAllText(FilePath)) : new Stats();
            return true;
        }

        public static bool StoreStats()
        {
            if (stats == null)
                return false;
            foreach (var progress in progressStats)
                if (stats.intStats.TryGetValue(progress.Value.stat, out int value) && value >= progress.Value.value)
                    stats.achievements[progress.Key] = true;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(stats, Formatting.Indented));
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = false;
            if (stats == null)
                return false;
            stats.achievements.TryGetValue(pchName, out pbAchieved);
            return true;
        }

        public static bool SetAchievement(string pchName) => Set(stats?.achievements, pchName, true);

        public static bool GetStat(string pchName, out int pData)
        {
            pData = 0;
            if (stats == null)
                return false;
            stats.intStats.TryGetValue(pchName, out pData);
            return true;
        }

        public static bool GetStat(string pchName, out float pData)
        {
            pData = 0f;
            if (stats == null)
                return false;
            stats.floatStats.TryGetValue(pchName, out pData);
            return true;
        }

        public static bool SetStat(string pchName, int nData) => Set(stats?.intStats, pchName, nData);

        public static bool SetStat(string pchName, float fData) => Set(stats?.floatStats, pchName, fData);

        static bool Set<T>(Dictionary<string, T> values, string name, T value)
        {
            if (values == null)
                return false;
            values[name] = value;
            return true;
        }

        public static bool ResetAllStats(bool bAchievementsToo)
        {
            if (stats == null)
                return false;
            stats.intStats.Clear();
            stats.floatStats.Clear();
            if (bAchievementsToo)
                stats.achievements.Clear();
            return true;
        }
    }
}
