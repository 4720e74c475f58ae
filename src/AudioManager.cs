/*
 * Pools CustomAudioSource child objects. Awake prewarms a queue of inactive sources, and
 * CreateAudioSource hands one out, or builds a new one when the queue is empty, then tracks it in
 * activeAudioSources. DestroyAudioSource deactivates a source and returns it to the queue. Pause,
 * unpause and time-scale pitch changes reach only the tracked active sources, so pooled sources
 * are untouched.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : BaseObject
{
    [Header("Base")]
    public AudioSettings settings;

    public AudioSeries testSerie;
    public MusicPlayer musicPlayer;
    public List<AudioSeries> playedSeries = new List<AudioSeries>();
    public float timePauseStarted = 0f;

    public SimAudioSetDistributor simAudioSetDistributor;

    public List<CustomAudioSource> activeAudioSources = new List<CustomAudioSource>();

    [Header("Prewarm")]
    public int audioSourcesPrewarmCount = 32;
    protected Queue<CustomAudioSource> audioSourcePool = new Queue<CustomAudioSource>();
    /// <summary>
    /// Static, so the numbered names stay unique across every AudioManager instance and across both
    /// prewarmed and on-demand sources.
    /// </summary>
    private static int id = 0;

    public bool isPaused = false;

    public bool trySetMusicScenario(MusicPlaylistByScenario musicScenario)
    {
        return musicPlayer.trySetMusicScenario(musicScenario);
    }

    protected override void Awake()
    {
        base.Awake();

        musicPlayer = GetComponent<MusicPlayer>();
        simAudioSetDistributor = GetComponent<SimAudioSetDistributor>();

        // Prewarmed sources start with the GameObject inactive and the component disabled;
        // CreateAudioSource turns both back on.
        for (int i = 0; i < audioSourcesPrewarmCount; i++)
        {
            GameObject go = new GameObject("AudioSource" + id++);
            go.transform.SetParent(transform);
            go.gameObject.SetActive(false);

            var customSource = go.AddComponent<CustomAudioSource>();
            customSource.enabled = false;

            audioSourcePool.Enqueue(customSource);
        }
    }

    public override void init()
    {
        base.init();

        settings.setSettings();
    }

    public void pauseAllAudioSources()
    {
        isPaused = true;
        foreach (var source in activeAudioSources)
        {
            source.Pause();
        }
    }

    public void unPauseAllAudioSources()
    {
        isPaused = false;
        foreach (var source in activeAudioSources)
        {
            source.UnPause();
        }
    }

    public void changeAllAudioSourcePitchForTimeScale(float value)
    {
        foreach (var source in activeAudioSources)
        {
            // Sources playing a series marked IgnoreTimeScale keep their pitch when the time scale
            // changes.
            if (source.SavedSerie != null && source.SavedSerie.IgnoreTimeScale)
                continue;

            source.ChangePitch(value);
        }
    }

    public CustomAudioSource CreateAudioSource(Vector3 worldPosition)
    {
        if (audioSourcePool.Count > 0) //Dequeue from prewarming pool
        {
            var source = audioSourcePool.Dequeue();

            source.gameObject.SetActive(true);
            source.transform.position = worldPosition;
            source.enabled = true;

            activeAudioSources.Add(source);

            return source;
        }
        else
        {
            // With the pool exhausted, a new child is created; once destroyed it joins the pool,
            // so the pool grows to peak demand.
            GameObject go = new GameObject("AudioSource" + id++);
            go.transform.SetParent(transform);
            go.transform.position = worldPosition;

            var source = go.AddComponent<CustomAudioSource>();
            activeAudioSources.Add(source);

            return source;
        }
    }

    public void DestroyAudioSource(CustomAudioSource destroyedAudioSource)
    {
        destroyedAudioSource.enabled = false;
        destroyedAudioSource.gameObject.SetActive(false);

        // Only sources tracked as active are pooled, so destroying the same source twice does not
        // enqueue it twice.
        if (activeAudioSources.Remove(destroyedAudioSource))
        {
            audioSourcePool.Enqueue(destroyedAudioSource);
        }
    }
}
