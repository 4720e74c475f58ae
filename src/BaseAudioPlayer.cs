/*
 * Abstract asset strategy for playing, stopping and pausing a given AudioSource.
 */
using UnityEngine;

public abstract class BaseAudioPlayer : ScriptableObject
{
    public abstract void play(AudioSource source);

    public abstract void stop(AudioSource source);

    public abstract void pause(AudioSource source);
}
