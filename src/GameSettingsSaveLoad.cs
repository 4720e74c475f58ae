/*
 * Serializable record of every game setting, written to and read from JSON by the settings panel.
 * setDefault fills it from a GameSettings asset and corrects an out-of-range resolution index to
 * the current screen mode. CheckIfEqual compares two records field by field to detect unsaved
 * changes.
 */
using UnityEngine;
using PixelCrushers;
using Opencoding.CommandHandlerSystem;
[System.Serializable]
public class GameSettingsSaveLoad 
{
    public int languageIndex;
    public GameSettings.languages language;
    public bool censored;
    public bool isBloodCensored;
    public bool fullScreen;
    public int resolutionIndex;
    public int qualityIndex;
    public GameSettings.qualityTypes quality;

    public float uiScale;
    public bool vSync;
    public bool tutorial;

    public float audioVolume;
    public float musicVolume;
    public float dialoguesVolume;
    public float soundsVolume;
    public float enviormentVolume;
    public float torturesVolume;

    public void setDefault(GameSettings settings)
    {
        language = settings.language;
        languageIndex = (int)settings.language;

        // Example with 10 modes: an index of 12 falls back to the current mode's index, while 10
        // is kept as given.
        resolutionIndex = setDefaultResolution(settings.resolutionIndex);
        qualityIndex = (int)settings.quality;
        censored = settings.censored;
        isBloodCensored = settings.isBloodCensored;
        uiScale = settings.uiScale;
        vSync = settings.vSync;
        tutorial = settings.tutorialToggled;
        fullScreen = settings.fullScreen;
        audioVolume = settings.audioVolume;
        musicVolume = settings.musicVolume;
        dialoguesVolume = settings.dialoguesVolume;
        soundsVolume = settings.soundsVolume;
        enviormentVolume = settings.enviormentVolume;
        torturesVolume = settings.torturesVolume;
    }

    int setDefaultResolution(int desiredIndex)
    {
        if(desiredIndex > Screen.resolutions.Length)
        {
            return findCurrentResolutionIndex();
        }
        return desiredIndex;
    }

    /// <summary>
    /// Looks for the current mode by matching width, height and refresh rate; with no exact match
    /// it returns the last listed index.
    /// </summary>
    int findCurrentResolutionIndex()
    {
        Resolution currentRes = Screen.currentResolution;

        for (int i = 0; i < Screen.resolutions.Length; ++i)
        {
            Resolution res = Screen.resolutions[i];
            if(currentRes.width == res.width && currentRes.height == res.height && currentRes.refreshRate == res.refreshRate)
            {
                return i;
            }
        }
        return Screen.resolutions.Length - 1;
    }

    /// <summary>
    /// Floats are compared exactly, so a slider moved and then set back to a nearby but not
    /// identical value still counts as changed.
    /// </summary>
    public static bool CheckIfEqual(GameSettingsSaveLoad s1, GameSettingsSaveLoad s2)
    {
        return
            s1.language == s2.language &&
            s1.languageIndex == s2.languageIndex &&
            s1.resolutionIndex == s2.resolutionIndex &&
            s1.qualityIndex == s2.qualityIndex &&
            s1.censored == s2.censored &&
            s1.isBloodCensored == s2.isBloodCensored &&
            s1.uiScale == s2.uiScale &&
            s1.vSync == s2.vSync &&
            s1.tutorial == s2.tutorial &&
            s1.fullScreen == s2.fullScreen &&
            s1.audioVolume == s2.audioVolume &&
            s1.musicVolume == s2.musicVolume &&
            s1.dialoguesVolume == s2.dialoguesVolume &&
            s1.soundsVolume == s2.soundsVolume &&
            s1.enviormentVolume == s2.enviormentVolume &&
            s1.torturesVolume == s2.torturesVolume;
    }
}
