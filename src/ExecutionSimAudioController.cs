/*
 * Plays one of a list of SingleAudioPlayer assets on this object's AudioSource, chosen by index.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class ExecutionSimAudioController : MonoBehaviour
{
    public List<SingleAudioPlayer> executionSounds;

    private AudioSource audioSource;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void PlayExectionSoundFor(int executionSoundIndex)
    {
        // Out-of-range or empty entries are skipped: with three entries, index 3 or -1 plays
        // nothing.
        if (executionSoundIndex < executionSounds.Count && executionSoundIndex > -1 && executionSounds[executionSoundIndex] != null)
        {
            executionSounds[executionSoundIndex].play(audioSource);
        }
    }
}
