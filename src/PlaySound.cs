/*
 * Forwards play, stop and pause to the assigned BaseAudioPlayer, using the AudioSource cached in
 * Awake; without a player, each call does nothing.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class PlaySound : MonoBehaviour
{
    public BaseAudioPlayer audioPlayer;

    AudioSource source;
    void Awake()
    {
        source = GetComponent<AudioSource>();
    }

    public virtual void playSound()
    {
        if (audioPlayer != null)
            audioPlayer.play(source);
    }

    public virtual void stopSound()
    {
        if (audioPlayer != null)
            audioPlayer.stop(source);
    }

    public virtual void pauseSound()
    {
        if (audioPlayer != null)
            audioPlayer.pause(source);
    }
}
