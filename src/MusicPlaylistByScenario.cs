/*
 * Holds the four music series for a scenario; MusicPlayer plays playlist normally,
 * tortureAudioSerie while sims are in torture, and playlistResume afterwards.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "EngineAssets/System/Audio/MusicPlaylistByScenario")]
public class MusicPlaylistByScenario : ScriptableObject
{
    [Tooltip("Główna playlista, odtwarzana w gameplayu")]
    public AudioSeries playlist;
    [Tooltip("Playlista odtwarzana po wyjściu simów z tortur")]
    public AudioSeries playlistResume;
    [Tooltip("Playlista odtwarzana po wejściu sima do tortury")]
    public AudioSeries tortureAudioSerie;
    [Tooltip("Playlista odtwarzana przy wygraniu scenariusza")]
    public AudioSeries winAudioSerie;
}
