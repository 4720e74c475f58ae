/*
 * Asset holding one clip with its volume, loop flag and optional mixer group, applied to whichever
 * AudioSource the caller passes.
 */
using UnityEngine;
using UnityEngine.Audio;

[CreateAssetMenu(menuName = "EngineAssets/System/Audio/SingleAudioPlayer")]
public class SingleAudioPlayer : BaseAudioPlayer
{
    public float volume = 1;

    public AudioClip clip;
    public bool looped = false;
    public AudioMixerGroup mixer;

    public override void play(AudioSource source)
    {
        if(source == null)
            return;

        source.clip = clip;
        source.volume = volume;
        source.loop = looped;

        // Without a mixer, the source keeps whatever output group it already had.
        if (mixer != null)
        {
            source.outputAudioMixerGroup = mixer;
        }

        source.Play();
    }

    public override void stop(AudioSource source)
    {
        if(source == null)
            return;
            
        source.Stop();
    }

    public override void pause(AudioSource source)
    {
        if(source == null)
            return;

        // Acts as a toggle: a playing source pauses, and any other state calls Play.
        if (source.isPlaying)
        {
            source.Pause();
        }
        else
        {
            source.Play();
        }
    }
}
