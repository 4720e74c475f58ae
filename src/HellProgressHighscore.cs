/*
 * Keeps three records per map in PlayerPrefs: the best sinner count, the best level and a
 * completion flag. Each key is a fixed prefix joined to the map string, and a key that was never
 * written reads as 0. The TrySet methods read the stored value first and write only when the new
 * value is strictly greater, so a record can never go down.
 */
using UnityEngine;

public class HellProgressHighscore {
    #region Private Fields 
    private const string _BestSinnersPrefix = "HPH_BestSinners_";
    private const string _BestLevelPrefix = "HPH_BestLevel_";
    private const string _CompletedPrefix = "HPH_Completed_";
    #endregion

    #region Public Methods  
    public static int GetBestSinners(string map) {
        return PlayerPrefs.GetInt(_BestSinnersPrefix + map, 0);
    }
    public static void TrySetBestSinners(string map, int value) {
        if(GetBestSinners(map) < value) {
            PlayerPrefs.SetInt(_BestSinnersPrefix + map, value);
        }
    }
    public static int GetBestLevel(string map) {
        return PlayerPrefs.GetInt(_BestLevelPrefix + map, 0);
    }
    public static void TrySetBestLevel(string map, int value) {
        if(GetBestLevel(map) < value) {
            PlayerPrefs.SetInt(_BestLevelPrefix + map, value);
        }
    }
    public static bool IsCompleted(string map) {
        // PlayerPrefs stores no bools, so completion is saved as the int 1; any other stored value
        // counts as not completed.
        return PlayerPrefs.GetInt(_CompletedPrefix + map, 0) == 1;
    }
    public static void SetCompleted(string map) {
        PlayerPrefs.SetInt(_CompletedPrefix + map, 1);
    }
    #endregion

}
