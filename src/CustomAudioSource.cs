/*
 * Wraps a Unity AudioSource, added in Awake, and plays AudioSeries through coroutines. Sequential
 * series use per-clip breaks and optional looping; randomized series cycle their clips with a
 * fixed break; single clips also go through a coroutine. isPaused keeps those coroutines waiting,
 * so a paused source is not mistaken for a finished one. A positive totalSoundTime caps the
 * playing time and counts down only while unpaused. Stop ends the coroutine, passes this object to
 * the audio manager's DestroyAudioSource and raises OnPlaybackStopped; StopWithFade lowers the
 * volume before calling Stop.
 */
using System.Collections;
using UnityEngine;

// Object for cutom audio sources
// Init source with special methods to get options(PlaySeriesType, PlaySeries, etc.)
public class CustomAudioSource : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every instance. It starts as an empty lambda, so Stop can invoke
    /// it without checking for subscribers.
    /// </summary>
    public static System.Action<CustomAudioSource> OnPlaybackStopped = (a) => { };
    public AudioSource audioSource { get; private set; } = null;

    public bool isPlaying
    {
        get { return audioSource.isPlaying; }
    }

    public AudioSeries SavedSerie
    {
        get
        {
            return savedSerie;
        }
    }

    /// <summary>
    /// Base pitch used when a series neither ignores pitch nor randomizes it.
    /// </summary>
    public float Pitch = 1;

    /// <summary>
    /// Pitch chosen for the current series by UpdateSavedPitch; ChangePitch multiplies its argument
    /// by this value.
    /// </summary>
    public float savedPitch;
    public bool isPaused;

    /// <summary>
    /// StopWithFade does nothing when this is null, meaning no playback coroutine has been started.
    /// </summary>
    private Coroutine currentCoroutine;
    /// <summary>
    /// Never reset, so a later randomized series continues cycling from wherever the count stood.
    /// </summary>
    private int playedSingleSounds = 0;
    AudioSeries savedSerie;

    #region Init
    private void Awake()
    {
        audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.playOnAwake = false;
    }
    #endregion
    #region Audiosource control
    public void Pause()
    {
        // Series marked IgnorePause keep playing through a pause.
        if (SavedSerie != null && SavedSerie.IgnorePause)
        {
            return;
        }
        isPaused = true;
        audioSource.Pause();
    }

    public void UnPause()
    {
        isPaused = false;
        audioSource.UnPause();
    }

    public void ChangePitch(float newPitch)
    {
        audioSource.pitch = newPitch * savedPitch;
    }

    /// <summary>
    /// isPaused is set so that no wait loop treats the stopped source as merely idle. The coroutine
    /// is stopped before the event fires and before the AudioSource stops.
    /// </summary>
    public void Stop()
    {
        isPaused = true;
        GlobalDataContainer.It.audioManager.DestroyAudioSource(this);

        if (currentCoroutine != null)
        {
            StopCoroutine(currentCoroutine);
            currentCoroutine = null;
        }

        OnPlaybackStopped(this);
        audioSource.Stop();
    }
    #endregion

    #region Long methods
    // Use this method to play
    public void PlaySeriesType(AudioSet audioSet, AudioSet.audioStatus type, float totalSoundTime = 0)
    {
        // savedSerie is overwritten even when the lookup returns null, although PlaySeries then
        // returns early.
        var serie = audioSet.getAudioSeries(type);
        savedSerie = serie;
        PlaySeries(serie, totalSoundTime);
    }

    public void PlaySeriesType(AudioSet audioSet, AudioSet.audioStatus type, int index, float totalSoundTime = 0)
    {
        var serie = audioSet.getAudioSeriesByIndex(type, index);
        savedSerie = serie;
        PlaySeries(serie, totalSoundTime);
    }

    /// <summary>
    /// A null series returns before anything is changed. Otherwise the pitch is picked once here,
    /// and the coroutine type follows serie.Randomized.
    /// </summary>
    public void PlaySeries(AudioSeries serie, float totalSoundTime = 0)
    {
        if (serie == null)
            return;

        
        savedSerie = serie;
        UpdateSavedPitch(serie);

        if (serie.Randomized)
        {
            currentCoroutine = StartCoroutine(PlaySeriesRandomized_Coroutine(serie, totalSoundTime));
        }
        else
        {
            currentCoroutine = StartCoroutine(PlaySeries_Coroutine(serie, totalSoundTime));
        }
    }

    public void Play(AudioClip clip)
    {
        currentCoroutine = StartCoroutine(Play_Coroutine(clip));
    }
    
    public void Play(AudioObject audioObject)
    {
        // Applies the object's settings before the clip coroutine starts, which then plays the
        // clip once and calls Stop.
        audioObject.settings.SetupSettings(audioSource);
        
        Play(audioObject.clip);
    }

    public void PlayWithoutCoroutine(AudioObject audioObject)
    {
        audioObject.settings.SetupSettings(audioSource);
        
        audioSource.clip = audioObject.clip;

        Play();
    }
    
        private void Play()
    {
        // Takes the audio manager's pause state at the moment of playing. Only a saved series that
        // does not ignore pause is held back; with no saved series the clip starts even while
        // paused.
        isPaused = GlobalDataContainer.It.audioManager.isPaused;

        if (SavedSerie != null && !SavedSerie.IgnorePause)
        {
            if (isPaused)
            {
                // Don't play if source is paused
                return;
            }
        }

        audioSource.Play();
    }

    /// <summary>
    /// A negative rate selects the global fadeVolumeDecrease. The running playback coroutine is
    /// replaced by the fade coroutine.
    /// </summary>
    public void StopWithFade(float volumeDecrease)
    {
        if (currentCoroutine != null)
        {
            StopCoroutine(currentCoroutine);
            if (volumeDecrease < 0)
            {
                volumeDecrease = GlobalDataContainer.It.audioSettings.fadeVolumeDecrease;
            }

            currentCoroutine = StartCoroutine(StopWithFade_Coroutine(volumeDecrease));
        }
    }

    private IEnumerator Play_Coroutine(AudioClip clip)
    {
        WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame();

        audioSource.clip = clip;

        Play();

        // Waits out both pause and playback, then calls Stop, which ends this object's use.
        while (isPaused || isPlaying)
        {
            yield return waitForEndOfFrame;
        }

        Stop();
    }

    /// <summary>
    /// Clips are taken in order, not at random, using the persistent counter. With 3 clips,
    /// successive picks are 0, 1, 2, 0 and so on. An empty series ends at once without calling
    /// Stop.
    /// </summary>
    private IEnumerator PlaySeriesRandomized_Coroutine(AudioSeries serie, float totalSoundTime = 0)
    {
        isPaused = false;
        
        WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame();
        if (serie == null || serie.audioSeries.Count <= 0)
        {
            yield break;
        }
        
        savedSerie = serie;
        UpdatePitchBeforeSource(serie);
        while (true)
        {
            AudioObject obj = serie.audioSeries[(playedSingleSounds++) % serie.audioSeries.Count];

            PlayWithoutCoroutine(obj);

            // The time limit counts down only while unpaused and only when it started above zero.
            while (isPaused || isPlaying)
            {
                if (!isPaused)
                {
                    if (totalSoundTime > 0)
                    {
                        totalSoundTime -= Time.deltaTime;
                        if (totalSoundTime <= 0)
                        {
                            Stop();
                            yield break;
                        }
                    }
                }

                yield return waitForEndOfFrame;
            }

            // A PlaySingle series stops after its first clip, with no break.
            if (serie.PlaySingle)
            {
                Stop();
                yield break;
            }

            // The same break follows every clip.
            float waitTime = serie.TimeBreakAfterClipRandomized;

            while (waitTime > 0f)
            {
                if (!isPaused)
                {
                    if (totalSoundTime > 0)
                    {
                        totalSoundTime -= Time.deltaTime;
                        if (totalSoundTime <= 0)
                        {
                            Stop();
                            yield break;
                        }
                    }

                    waitTime -= Time.deltaTime;
                }
                yield return waitForEndOfFrame;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Plays the clips in order. After each clip it waits the break for that index, then advances,
    /// loops or stops. An empty series ends without calling Stop.
    /// </summary>
    private IEnumerator PlaySeries_Coroutine(AudioSeries serie, float totalSoundTime = 0)
    {
        isPaused = false;
        WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame();
        if (serie == null || serie.audioSeries.Count <= 0)
        {
            yield break;
        }
        
        savedSerie = serie;
        UpdatePitchBeforeSource(serie);
        int currentAudioObjectId = 0;
        while (true)
        {
            PlayWithoutCoroutine(serie.audioSeries[currentAudioObjectId]);

            while (isPaused || isPlaying)
            {
                if (!isPaused)
                {
                    if (totalSoundTime > 0)
                    {
                        totalSoundTime -= Time.deltaTime;
                        if (totalSoundTime <= 0)
                        {
                            Stop();
                            yield break;
                        }
                    }
                }
                yield return waitForEndOfFrame;
            }
            
            // Breaks are indexed by clip; clips beyond the end of TimeBreakBetweenClips get no
            // break.
            float waitTime = currentAudioObjectId < serie.TimeBreakBetweenClips.Count
                ? serie.TimeBreakBetweenClips[currentAudioObjectId]
                : 0;

            // A clip with the loop setting keeps its index, so if it ever ends the same clip
            // starts again.
            if (serie.audioSeries[currentAudioObjectId].settings.loop)
            {
                // pass
            }
            else if (serie.LoopSeries && currentAudioObjectId == serie.audioSeries.Count - 1)
            {
                // Example: 3 clips, LoopSeries, LoopFrom 1 plays 0, 1, 2, then
                // TimeBreakAfterSerie, then 1, 2, 1, 2.
                waitTime = serie.TimeBreakAfterSerie;
                currentAudioObjectId = serie.LoopFrom;
            }
            else if (++currentAudioObjectId < serie.audioSeries.Count)
            {
                // pass
            }
            else
            {
                // Reached after the last clip of a series that does not loop.
                Stop();
                yield break;
            }

            while (waitTime > 0f)
            {
                if (!isPaused)
                {
                    if (totalSoundTime > 0)
                    {
                        totalSoundTime -= Time.deltaTime;
                        if (totalSoundTime <= 0)
                        {
                            Stop();
                            yield break;
                        }
                    }

                    waitTime -= Time.deltaTime;
                }
                yield return waitForEndOfFrame;
            }
            yield return null;
        }
    }

    /// <summary>
    /// The volume falls by volumeDecrease per second and holds while paused; for example, volume 1
    /// at a rate of 2 reaches 0 after about half a second, and then Stop is called.
    /// </summary>
    private IEnumerator StopWithFade_Coroutine(float volumeDecrease, int index = -1)
    {
        while (audioSource.volume > 0)
        {
            if (!isPaused)
            {
                audioSource.volume -= volumeDecrease * Time.deltaTime;
            }

            yield return null;
        }

        if (audioSource.volume <= 0)
        {
            Stop();
        }
    }
    #endregion

    #region Pitch
    /// <summary>
    /// Applies savedPitch scaled by the current time scale, or by 1 for IgnoreTimeScale series.
    /// Example: savedPitch 1.1 at timeScale 2 gives 2.2. IgnorePitch series use just the scale.
    /// </summary>
    private void UpdatePitchBeforeSource(AudioSeries serie)
    {
        float saveTimeScale = Time.timeScale;
        savedSerie = serie;
        if (serie.IgnoreTimeScale)
        {
            // Set it to normal time and save it in pitch cause it'll be reset when source stops
            saveTimeScale = 1;
        }

        if (serie.IgnorePitch)
        {
            audioSource.pitch = 1 * saveTimeScale;
        }
        else
        {
            audioSource.pitch = savedPitch * saveTimeScale;
        }
    }

    /// <summary>
    /// IgnorePitch series get 1, randomized series a random pitch, and others the Pitch field.
    /// </summary>
    private void UpdateSavedPitch(AudioSeries serie)
    {
        float pitch = 1;
        savedSerie = serie;
        if (!serie.IgnorePitch)
        {
            if (serie.RandomizedPitch)
            {
                pitch = GetRandomPitch(serie.PitchLowerOffset, serie.PitchHigherOffset);
            }
            else
            {
                pitch = Pitch;
            }
        }

        savedPitch = pitch;
    }

    /// <summary>
    /// Example: offsets 0.1 and 0.2 give a pitch between 0.9 and 1.2.
    /// </summary>
    private float GetRandomPitch(float pitchLowerOffset, float pitchUpperOffset, float pitchDefault = 1)
    {
        float randomPitch = pitchDefault;
        randomPitch = Random.Range(randomPitch - pitchLowerOffset, randomPitch + pitchUpperOffset);

        return randomPitch;
    }
    #endregion
}
