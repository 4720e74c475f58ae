/*
 * Music sequencer driven by Update. When the main AudioSource is silent, it plays the clip at
 * playedIndex from nextPlaylist and advances that index. A switch is requested by setting
 * nextPlaylist, queued and firstFadingOut. handleFadeFirst then lowers the volume to zero and
 * stops the source, so the new playlist starts on a later frame. simsInTorture, changed by
 * building audio controllers, drives the order torture, then resume, then main playlist. init or
 * setScenarioPlaylistFromSave must run first, since they create the AudioSource that Update
 * checks.
 */
using System.Collections.Generic;
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
    public List<MusicPlaylistByScenario> playlistByScenarios = new List<MusicPlaylistByScenario>();
    public List<AudioSeries> mainPlaylistByScenario = new List<AudioSeries>();
    public List<AudioSeries> tortureAudioSeriesByScenario = new List<AudioSeries>();
    public List<AudioSeries> playlistResumeByScenario = new List<AudioSeries>();

    AudioSeries currentPlaylist;
    AudioSeries nextPlaylist;

    bool queued;
    public bool fadedOnce = true;
    
    public AudioSeries menuPlaylist;
    public MusicPlaylistByScenario defaultPlaylist;
    /// <summary>
    /// Scenario whose main, resume, torture and win series are used; a null scenario falls back to
    /// defaultPlaylist.
    /// </summary>
    public MusicPlaylistByScenario playedPlaylist;
    public int scenariosPlaylist = 0;
    /// <summary>
    /// A single index shared by every playlist; switching playlists does not reset it.
    /// </summary>
    public int playedIndex = 0;
    public AudioSource mainAudioSource = null;
    public AudioSource optionalAudioSource = null;
    public enum MusicPlayerPlace
    {
        MENU,
        GAME
    }

    public MusicPlayerPlace playedPlace;
    private bool playedTorture;
    private bool firstFadingOut;
    private bool secondFadingOut;
    private bool finishedOnce;
    public bool mainLastFaded;
    public bool ownFadeRequest;
    /// <summary>
    /// Volume drop per second during a fade; at 1, full volume fades out in about one second.
    /// </summary>
    public float volumeDecrease = 1f;
    
    
    [ContextMenu("My Method")]
    public void MyMethod()
    {
        mainAudioSource.time = mainAudioSource.clip.length - 1;
    }
    
    [Header("Stats for music")]
    public int simsInTorture = 0;
    
    [ContextMenu("Next With Fade")]
    public void NextWithFade()
    {
        // Fades out only if something is playing; the next clip then starts once the source is
        // silent.
        playNext();
        ownFadeRequest = true;
    }
    
    public void init()
    {
        mainAudioSource = this.gameObject.AddComponent<AudioSource>();
        optionalAudioSource = this.gameObject.AddComponent<AudioSource>();
        // Only queues the first playlist; Update starts it on the next frame, because the new
        // source is silent.
        chooseAndPlayPlaylist();
    }

    public bool trySetMusicScenario(MusicPlaylistByScenario musicScenario)
    {
        // Returns false and uses defaultPlaylist when no scenario playlist is given.
        if (musicScenario == null)
        {
            playedPlaylist = defaultPlaylist;
            return false;
        }
        
        playedPlaylist = musicScenario;
        return true;
    }

    public void setScenarioPlaylistFromSave()
    {
        mainAudioSource = this.gameObject.AddComponent<AudioSource>();
        optionalAudioSource = this.gameObject.AddComponent<AudioSource>();
        trySetMusicScenario(GlobalDataContainer.It.scenarioController.currentScenario.scenarioPlaylist);
        chooseAndPlayPlaylist();
    }

    private void chooseAndPlayPlaylist()
    {
        if (playedPlace == MusicPlayerPlace.GAME)
        {
            chooseGameplayPlaylist(playedIndex);
        }
        else if (playedPlace == MusicPlayerPlace.MENU)
        {
            chooseMenuPlaylist(playedIndex);
        }
    }

    /// <summary>
    /// Restarts from time 0. An index past the series' end plays nothing; the source stays silent,
    /// so Update tries again on the next frame.
    /// </summary>
    private void playSerie(AudioSeries serie, int index, AudioSource source)
    {
        source.time = 0;
        finishedOnce = false;
        if (index < serie.audioSeries.Count)
        {
            AudioObject obj = serie.audioSeries[index];
    
            obj.settings.SetupSettings(source);
            source.clip = obj.clip;
            source.Play();
        }        
    }

    /// <summary>
    /// Only queues; the switch waits until the current clip ends or a fade is started.
    /// </summary>
    public void chooseGameplayPlaylist(int index)
    {
        nextPlaylist = playedPlaylist.playlist;
        queued = true;
    }
    
    public void chooseMenuPlaylist(int index)
    {
        nextPlaylist = menuPlaylist;
        queued = true;
    }

    public void playNextFadeActual(AudioSeries serie)
    {
        firstFadingOut = true;
        nextPlaylist = serie;
        queued = true;
    }
    
    public void playTortureMusic()
    {
        // Torture music never replaces the win series, and it is not queued again while torture
        // music is already current.
        if (currentPlaylist == playedPlaylist.winAudioSerie)
        {
            return;
        }
        
        if (currentPlaylist == playedPlaylist.tortureAudioSerie)
        {
            return;
        }

        playedTorture = true;
        nextPlaylist = playedPlaylist.tortureAudioSerie;
        firstFadingOut = true;
        queued = true;
    }

    /// <summary>
    /// Acts only while torture music is current or queued; it then fades out to the resume
    /// playlist.
    /// </summary>
    public void handleTortureMusicEnd()
    {
        if (playedPlaylist == null)
        {
            return;
        }
        
        if (currentPlaylist != playedPlaylist.tortureAudioSerie
            && nextPlaylist != playedPlaylist.tortureAudioSerie)
        {
            return;
        }

        playedTorture = false;
        queued = true;
        nextPlaylist = playedPlaylist.playlistResume;
        firstFadingOut = true;
    }
    
    /// <summary>
    /// Called while the main source plays, it only starts a fade. Otherwise a queued choice is used
    /// as set. Without one, the resume playlist hands over to the main playlist, and torture music
    /// with no sims left hands over to resume. In any other case nextPlaylist repeats.
    /// </summary>
    public void handlePlayingAudio()
    {
        if(mainAudioSource.isPlaying)
        {
            if (!firstFadingOut)
            {
                firstFadingOut = true;
            }
            return;
        }

        if (queued)
        {
            queued = false;
        }
        else if (playedPlaylist != null && currentPlaylist == playedPlaylist.playlistResume)
        {
            nextPlaylist = playedPlaylist.playlist;
        }
        else if (playedPlaylist != null && currentPlaylist == playedPlaylist.tortureAudioSerie 
                                        && simsInTorture <= 0)
        {
            nextPlaylist = playedPlaylist.playlistResume;
        }

        firstFadingOut = false;
        currentPlaylist = nextPlaylist;
        playSerie(currentPlaylist, playedIndex, mainAudioSource);
        increasePlayedIndex();
    }

    public void playNext()
    {
        if (mainAudioSource.isPlaying)
        { 
            firstFadingOut = true;
        }
    }

    /// <summary>
    /// Wraps by the current playlist's length. Example: index 3 with a new 2-clip playlist plays
    /// nothing, becomes 4, wraps to 0, and clip 0 plays on the next frame.
    /// </summary>
    private void increasePlayedIndex()
    {
        playedIndex++;
        if (playedIndex >= currentPlaylist.audioSeries.Count)
        {
            playedIndex = 0;
        }
    }

    /// <summary>
    /// Returns true while a fade is still running.
    /// </summary>
    private bool handleFadeFirst()
    {
        if (firstFadingOut)
        {
            mainAudioSource.volume -= volumeDecrease * Time.deltaTime;
            if (mainAudioSource.volume <= 0)
            {
                firstFadingOut = false;
                mainAudioSource.Stop();
            }
        }

        return firstFadingOut;
    }

    public void fadeFirstOn()
    {
        firstFadingOut = true;
    }

    void Update()
    {
        // Nothing runs until one of the setup methods has created the source.
        if (mainAudioSource == null)
        {
            return;
        }

        if (!mainAudioSource.isPlaying)
        {
            // The source goes silent at a clip's end or when a fade reaches zero, and either case
            // picks the next clip here.
            handlePlayingAudio();
        }
      
        handleFadeFirst();
    }
}
