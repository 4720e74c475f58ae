/*
 * Shared override asset for AudioSeries: when assigned to a series, all of these fields replace
 * that series' own defaults.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "EngineAssets/System/Audio/AudioSeriesSettings")]
public class AudioSeriesSettings : ScriptableObject
{
    public bool loopSeries;
    public int loopFrom;
    public float timeBreakAfterClipRandomized;
    public float timeBreakAfterSerie;
    public List<float> timeBreakBetweenClips = new List<float>();

    /// <summary>
    /// Read by AudioSeries.IgnoreTimeScale; IgnorePause is read by AudioSeries.IgnorePause.
    /// </summary>
    public bool IgnoreTimescasle;
    public bool IgnorePause;

    public bool ignorePitch;
    public bool randomizedPitch;
    public float pitchLowerOffset;
    public float pitchHigherOffset;

    public bool skipOnSlotUsed;

    [Header("Randomize played audios")]
    public bool randomized;
    public bool playSingle;
}
