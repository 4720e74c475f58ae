/*
 * Stores player options as an asset: language, censorship, display, UI scale, tutorial and volume
 * levels.
 */
using System;
using UnityEngine;

[Serializable]
[CreateAssetMenu(menuName = "HellAssets/Settings/GameSettings")]
public class GameSettings : ScriptableObject
{
    public bool forceLoad;

    /// <summary>
    /// Unity stores enum fields as their integer values, so reordering these entries changes which
    /// language saved assets select.
    /// </summary>
    public enum languages
    {
        Polish,
        English,
        French,
        Italian,
        German,
        Spanish,
        Russian,
        Chinese,
        Korean,
        Japanese,
        Turkish,
        Portugese
    };
    public languages language;
    public bool censored;
    public bool isBloodCensored;
    public bool fullScreen;
    public int resolutionIndex;
    public enum qualityTypes { High, Low, Medium };
    public qualityTypes quality;
    [Range(0.2f, 2.0f)]
    public float uiScale;
    public bool vSync;
    public bool tutorialToggled;

    /// <summary>
    /// Each volume defaults to 0.5, and the inspector limits it to between 0.0001 and 1.
    /// </summary>
    [Range(0.0001f, 1.0f)]
    public float audioVolume = 0.5f;

    [Range(0.0001f, 1.0f)]
    public float musicVolume = 0.5f;
    [Range(0.0001f, 1.0f)]
    public float soundsVolume = 0.5f;
    [Range(0.0001f, 1.0f)]
    public float dialoguesVolume = 0.5f;
    [Range(0.0001f, 1.0f)]
    public float enviormentVolume = 0.5f;
    [Range(0.0001f, 1.0f)]
    public float torturesVolume = 0.5f;
}
