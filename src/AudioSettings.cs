using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// The game's audio settings: the channel volumes of the mixer, in decibels as the settings panel
/// sets them, and the pitch, fade and default sound sets the audio controllers share.
/// </summary>
[CreateAssetMenu(menuName = "EngineAssets/System/Audio/AudioSettings")]
public class AudioSettings : ScriptableObject
{
    /// <summary>
    /// Exposes the volumes MainVolume, MusicVolume, SFXVolume, TorturesVolume and DialoguesVolume.
    /// </summary>
    public AudioMixer mixer;

    [Header("Volumes (dB)")]
    public float mainVolume;
    public float musicVolume;
    public float sfxVolume;
    public float torturesVolume;
    public float dialoguesVolume;

    [Header("Pitch")]
    public bool randomizedPitch;
    public float pitchLowerOffset;
    public float pitchUpperOffset;

    [Header("Fade")]
    /// <summary>
    /// Volume taken off per second by a fade-out that names no rate of its own.
    /// </summary>
    public float fadeVolumeDecrease = 1f;

    [Header("Default sets")]
    public BuildingAudioSet buildingDefaultSet;
    public SimAudioSet simDefaultSet;
    public int simMinimumStepsForWalkVO;

    /// <summary>
    /// Puts the stored volumes on the mixer, e.g. when a scene's audio starts.
    /// </summary>
    public void setSettings()
    {
        setMainVolume(mainVolume);
        setMusicVolume(musicVolume);
        setSFXVolume(sfxVolume);
        setTorturesVolume(torturesVolume);
        setDialoguesVolume(dialoguesVolume);
    }

    public void setMainVolume(float value)
    {
        mainVolume = value;
        mixer.SetFloat("MainVolume", value);
    }

    public void setMusicVolume(float value)
    {
        musicVolume = value;
        mixer.SetFloat("MusicVolume", value);
    }

    public void setSFXVolume(float value)
    {
        sfxVolume = value;
        mixer.SetFloat("SFXVolume", value);
    }

    public void setTorturesVolume(float value)
    {
        torturesVolume = value;
        mixer.SetFloat("TorturesVolume", value);
    }

    public void setDialoguesVolume(float value)
    {
        dialoguesVolume = value;
        mixer.SetFloat("DialoguesVolume", value);
    }
}
