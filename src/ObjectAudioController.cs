/*
 * Manages one object's sounds through integer source slots, each with a current and an optional
 * CustomAudioSource created by the global audio manager at the object's position. Plain play calls
 * stop both sources of a slot at once. The fade calls alternate between the two sources so a new
 * series can start while the previous one fades out, and lastFaded tracks this per slot. Finished
 * sources leave the dictionaries through a static CustomAudioSource event that every controller
 * listens to. Subclasses supply audioSet through SetAudioSet, and each status-based play call
 * reads it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectAudioController : BaseComponentCacheBehaviour
{
    public AudioSet audioSet { get; protected set; }
    public bool paused;

    public Dictionary<int, CustomAudioSource> _currentAudioSources = new Dictionary<int, CustomAudioSource>();
    public Dictionary<int, CustomAudioSource> _optionalAudioSources = new Dictionary<int, CustomAudioSource>();
    protected AudioSource _currentAudioSource;
    protected float _pitch = 1;

    /// <summary>
    /// Per-slot fade state: -1 when unset or after fading both sources, and 0 or 1 to pick which
    /// source the next fade call uses.
    /// </summary>
    public Dictionary<int, int> lastFaded = new Dictionary<int, int>();

    protected virtual void Awake()
    {
        // The event is static, so each controller hears every source's stop; OnDestroy must remove
        // the handler or destroyed controllers keep being called.
        CustomAudioSource.OnPlaybackStopped += OnAudioSourcePlaybackStopped;
    }

    protected virtual void OnDestroy()
    {
        CustomAudioSource.OnPlaybackStopped -= OnAudioSourcePlaybackStopped;
    }

    public virtual void SetAudioSet(AudioSet set)
    {
    }

    protected void playSeriesType(int audioSourceId, AudioSet.audioStatus type, float totalSoundTime = -1)
    {
        int oldFade;
        // Only adds a -1 entry for a new slot; an existing fade state is kept, so a later fade
        // call may still go to the optional source.
        if (!lastFaded.TryGetValue(audioSourceId, out oldFade))
        {
            lastFaded[audioSourceId] = -1;
        }

        // Both sources are stopped hard before the new current source replaces them in the
        // dictionary.
        stopAudioSource(audioSourceId);

        var customAudioSource = CreateAudioSource();
        customAudioSource.Pitch = _pitch;
        _currentAudioSources[audioSourceId] = customAudioSource;

        customAudioSource.PlaySeriesType(audioSet, type, totalSoundTime);
    }

    public void stopSingleSeries(int audioSourceIndex)
    {
        stopAudioSource(audioSourceIndex);
    }

    /// <summary>
    /// Hooks for subclasses: the base versions do nothing, and the coroutine ones return null.
    /// </summary>
    public virtual void playSeriesByUsers(int users, float totalSoundTime = -1)
    {
    }

    public virtual Coroutine playSeriesBySimType(int users, float totalSoundTime = -1)
    {
        return null;
    }

    public virtual Coroutine playSeriesByUsersWithFade(int audioSourceId, int users, float totalSoundTime = 0)
    {
        return null;
    }

    public virtual void playSeriesByUsers(AudioSet audioSet, int users, float totalSoundTime = 0)
    {
    }
    protected CustomAudioSource CreateAudioSource()
    {
        return GlobalDataContainer.It.audioManager.CreateAudioSource(transformCached.position);
    }

    //==================================================== *$ fade *$ ========================================================
    public void playSeriesTypeWithFade(int audioSourceId, AudioSet.audioStatus type, float totalSoundTime = 0)
    {
        int oldFade;
        if (!lastFaded.TryGetValue(audioSourceId, out oldFade))
        {
            lastFaded[audioSourceId] = -1;
        }

        // Requires audioSet to be assigned; the set picks the series, and a null result makes the
        // call below do nothing.
        AudioSeries s = audioSet.getAudioSeries(type);
        playSeriesTypeWithFade(audioSourceId, s, totalSoundTime);
    }

    public void playSeriesTypeWithFadeBySet(int audioSourceId, AudioSet.audioStatus type, int index, float totalSoundTime = -1)
    {
        int oldFade;
        if (!lastFaded.TryGetValue(audioSourceId, out oldFade))
        {
            lastFaded[audioSourceId] = -1;
        }

        // Unlike the other fade methods, this path never fades: it cuts both sources off and plays
        // by status and index, like playSeriesType.
        stopAudioSource(audioSourceId);

        var customAudioSource = CreateAudioSource();
        customAudioSource.Pitch = _pitch;
        _currentAudioSources[audioSourceId] = customAudioSource;

        customAudioSource.PlaySeriesType(audioSet, type, index, totalSoundTime);
    }

    protected void playSeriesTypeWithFade(int audioSourceId, AudioSeries serie, float totalSoundTime = 0)
    {
        if (serie == null)
            return;

        int oldFade;
        if (!lastFaded.TryGetValue(audioSourceId, out oldFade))
        {
            lastFaded[audioSourceId] = -1;
        }

        // States -1 and 0 replace the current source and state 1 the optional one; playing never
        // changes the state. For example, play, fade, play leaves the first series fading on the
        // current source while the second starts on the optional one.
        if (lastFaded[audioSourceId] == 0 || lastFaded[audioSourceId] == -1)
        {
            StopCurrentAudioSource(audioSourceId);

            // Only this branch copies _pitch and starts the new source at volume 0; the optional
            // branch below does neither.
            var customAudioSource = CreateAudioSource();
            customAudioSource.Pitch = _pitch;
            _currentAudioSources[audioSourceId] = customAudioSource;

            customAudioSource.audioSource.volume = 0;
            customAudioSource.PlaySeries(serie, totalSoundTime);
        }
        else if (lastFaded[audioSourceId] == 1)
        {
            StopOptionalAudioSource(audioSourceId);

            var customAudioSource = CreateAudioSource();
            _optionalAudioSources[audioSourceId] = customAudioSource;

            customAudioSource.PlaySeries(serie, totalSoundTime);
        }
    }

    /// <summary>
    /// With both set, both slots fade and the state resets to -1. Otherwise the slots alternate:
    /// states 0 and -1 fade the current source and become 1, while state 1 fades the optional
    /// source and becomes 0.
    /// </summary>
    public void stopSourceWithFade(int audioSourceId, bool both = false, float volumeDecrease = -1)
    {
        int oldFade;
        if (!lastFaded.TryGetValue(audioSourceId, out oldFade))
        {
            lastFaded[audioSourceId] = -1;
        }

        if (both)
        {
            CustomAudioSource currentAS;
            // Fading does not remove entries: a faded source stays in its dictionary until its
            // playback-stopped event or a hard stop removes it.
            if (_currentAudioSources.TryGetValue(audioSourceId, out currentAS))
            {
                currentAS.StopWithFade(volumeDecrease);
            }

            CustomAudioSource optionalAS;
            if (_optionalAudioSources.TryGetValue(audioSourceId, out optionalAS))
            {
                optionalAS.StopWithFade(volumeDecrease);
            }

            lastFaded[audioSourceId] = -1;
        }
        else
        {
            if (lastFaded[audioSourceId] == 0 || lastFaded[audioSourceId] == -1)
            {
                CustomAudioSource currentAS;
                if (_currentAudioSources.TryGetValue(audioSourceId, out currentAS))
                {
                    currentAS.StopWithFade(volumeDecrease);
                }

                lastFaded[audioSourceId] = 1;
            }
            else if (lastFaded[audioSourceId] == 1)
            {
                CustomAudioSource optionalAS;
                if (_optionalAudioSources.TryGetValue(audioSourceId, out optionalAS))
                {
                    optionalAS.StopWithFade(volumeDecrease);
                }

                lastFaded[audioSourceId] = 0;
            }
        }
    }

    public void stopAudioSource(int audioSourceId)
    {
        StopCurrentAudioSource(audioSourceId);
        StopOptionalAudioSource(audioSourceId);
    }

    private void StopCurrentAudioSource(int audioSourceId)
    {
        CustomAudioSource currentAS;
        if (_currentAudioSources.TryGetValue(audioSourceId, out currentAS))
        {
            currentAS.Stop();
            _currentAudioSources.Remove(audioSourceId);
        }
    }

    private void StopOptionalAudioSource(int audioSourceId)
    {
        CustomAudioSource optionalAS;
        if (_optionalAudioSources.TryGetValue(audioSourceId, out optionalAS))
        {
            optionalAS.Stop();
            _optionalAudioSources.Remove(audioSourceId);
        }
    }

    private void OnAudioSourcePlaybackStopped(CustomAudioSource aCustomAudioSource)
    {
        foreach (var customAudioSourceKVP in _currentAudioSources)
        {
            // Compares by GetHashCode and removes only the first match across both dictionaries.
            if (customAudioSourceKVP.Value.GetHashCode() == aCustomAudioSource.GetHashCode())
            {
                // Returning right after Remove avoids continuing a foreach over a dictionary that
                // has just changed, which would throw.
                _currentAudioSources.Remove(customAudioSourceKVP.Key);
                return;
            }
        }

        foreach (var optionalAudioSourceKVP in _optionalAudioSources)
        {
            if (optionalAudioSourceKVP.Value.GetHashCode() == aCustomAudioSource.GetHashCode())
            {
                _optionalAudioSources.Remove(optionalAudioSourceKVP.Key);
                return;
            }
        }
    }
}
