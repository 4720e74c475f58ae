using System;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Playback settings of one audio object, put on the source before its clip plays.
/// </summary>
[Serializable]
public class SoundObjectSettings
{
    public float volume = 1f;
    public bool loop;
    /// <summary>
    /// Left empty, the source keeps its own mixer group.
    /// </summary>
    public AudioMixerGroup mixerGroup;

    public void SetupSettings(AudioSource source)
    {
        source.volume = volume;
        source.loop = loop;
        if (mixerGroup != null)
        {
            source.outputAudioMixerGroup = mixerGroup;
        }
    }
}
