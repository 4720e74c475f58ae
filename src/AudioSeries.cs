/*
 * Asset describing an ordered list of AudioObjects plus playback rules such as looping, breaks
 * between clips, pitch randomisation and pause or time-scale handling. Each rule is read through a
 * property or getter. When the shared audioSettingsPriority asset is assigned, the value comes
 * from it; otherwise it comes from the series' own serialized default. One settings asset can
 * therefore override many series at once.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "EngineAssets/System/Audio/AudioSeries")]
public class AudioSeries : ScriptableObject
{
    public List<AudioObject> audioSeries = new List<AudioObject>();
    /// <summary>
    /// When set, every property below reads from this asset, and the serialized defaults that
    /// follow are ignored wholesale rather than field by field.
    /// </summary>
    public AudioSeriesSettings audioSettingsPriority;

    [Header("Default Settings (No priority set)")]
    [SerializeField] private bool loopSeries;
    [SerializeField] private int loopFrom;
    [SerializeField] private float timeBreakAfterClipRandomized;
    [SerializeField] private float timeBreakAfterSerie;
    [SerializeField] private List<float> timeBreakBetweenClips = new List<float>();

    [SerializeField] private bool ignoreTimeScale;
    [SerializeField] private bool ignorePause;

    [SerializeField] private bool ignorePitch;
    [SerializeField] private bool randomizedPitch;
    [SerializeField] private float pitchLowerOffset;
    [SerializeField] private float pitchHigherOffset;

    [SerializeField] private bool skipOnSlotUsed;

    [Header("Randomize played audios")]
    [SerializeField] private bool randomized;
    [SerializeField] private bool playSingle;

    public bool LoopSeries => (audioSettingsPriority != null) ? audioSettingsPriority.loopSeries : loopSeries;
    public int LoopFrom => (audioSettingsPriority != null) ? audioSettingsPriority.loopFrom : loopFrom;
    public float TimeBreakAfterClipRandomized => (audioSettingsPriority != null) ? audioSettingsPriority.timeBreakAfterClipRandomized : timeBreakAfterClipRandomized;
    public float TimeBreakAfterSerie => (audioSettingsPriority != null) ? audioSettingsPriority.timeBreakAfterSerie : timeBreakAfterSerie;
    /// <summary>
    /// Returns the list itself, so callers that change it change the asset.
    /// </summary>
    public List<float> TimeBreakBetweenClips => (audioSettingsPriority != null) ? audioSettingsPriority.timeBreakBetweenClips : timeBreakBetweenClips;
    public bool IgnorePitch => (audioSettingsPriority != null) ? audioSettingsPriority.ignorePitch : ignorePitch;
    public bool SkipOnSlotUsed => (audioSettingsPriority != null) ? audioSettingsPriority.skipOnSlotUsed : skipOnSlotUsed;
    public bool Randomized => (audioSettingsPriority != null) ? audioSettingsPriority.randomized : randomized;
    public bool PlaySingle => (audioSettingsPriority != null) ? audioSettingsPriority.playSingle : playSingle;
    public bool RandomizedPitch => (audioSettingsPriority != null) ? audioSettingsPriority.randomizedPitch : randomizedPitch;
    public float PitchHigherOffset => (audioSettingsPriority != null) ? audioSettingsPriority.pitchHigherOffset : pitchHigherOffset;
    public float PitchLowerOffset => (audioSettingsPriority != null) ? audioSettingsPriority.pitchLowerOffset : pitchLowerOffset;
    /// <summary>
    /// The settings asset's field is named IgnoreTimescasle; this property exposes it as
    /// IgnoreTimeScale.
    /// </summary>
    public bool IgnoreTimeScale => (audioSettingsPriority != null) ? audioSettingsPriority.IgnoreTimescasle : ignoreTimeScale;
    public bool IgnorePause => (audioSettingsPriority != null) ? audioSettingsPriority.IgnorePause : ignorePause;

    /// <summary>
    /// Sums the lengths of clips whose settings are not looping; for clips of 2 s (not looped), 3 s
    /// (looped) and 1.5 s (not looped) it returns 3.5. Break times are not included, and every
    /// entry needs settings and a clip assigned.
    /// </summary>
    public float getNotLoopedTime()
    {
        float time = 0;

        for (int i = 0; i < audioSeries.Count; i++)
        {
            var obj = audioSeries[i];

            if (!obj.settings.loop)
                time += obj.clip.length;
        }

        return time;
    }

    /// <summary>
    /// These getters return the same values as LoopSeries, LoopFrom and
    /// TimeBreakAfterClipRandomized.
    /// </summary>
    public bool getLoopedSeries()
    {
        if (audioSettingsPriority != null)
            return audioSettingsPriority.loopSeries;
        return loopSeries;
    }
    public int getLoopedFrom()
    {
        if (audioSettingsPriority != null)
            return audioSettingsPriority.loopFrom;
        return loopFrom;
    }
    public float getTimeBreakAfterClipRandomized()
    {
        if (audioSettingsPriority != null)
            return audioSettingsPriority.timeBreakAfterClipRandomized;
        return timeBreakAfterClipRandomized;
    }
}
