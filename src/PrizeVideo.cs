/*
 * Plays an intro video and then loads the MainMenu scene. The clip, censored or normal, and the
 * volume come from gameSettings.json in the persistent data folder, or from defaultSettings when
 * that file cannot be used. Start runs as a coroutine. It first waits until the player is actually
 * playing, then waits until playback ends or any key is pressed, and then switches scenes.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

public class PrizeVideo : MonoBehaviour
{
    [SerializeField] private VideoPlayer _VideoPlayer;
    [SerializeField] private VideoClip _ClipNormal;
    [SerializeField] private VideoClip _ClipCensored;
    [SerializeField] private HellSettings settings;
    [SerializeField] private float _Volume;

    [SerializeField] private AudioSource _Audio;
    [SerializeField] private AudioSettings _AudioSettings;

    public GameSettings defaultSettings;
    
    private bool _WaitForStart;
    private bool _Skip;

    private IEnumerator Start()
    {
        GetSettings(out bool censored,out GameSettings.languages language, out float audioVolume, out float musicVolume);
        
        QualitySettings.vSyncCount = 1;
        // The volume is the product of the two settings, for example audio 0.8 and music 0.5 give
        // 0.4.
        _Audio.volume = (audioVolume * musicVolume);
        _VideoPlayer.clip = censored ? _ClipCensored : _ClipNormal;
        _VideoPlayer.Play();
        
        _Skip = false;

        _WaitForStart = true;
        // isPlaying can still be false right after Play() while the clip prepares. Without this
        // wait, the next loop would read "not playing" as "finished" and skip the video at once.
        while (_WaitForStart)
        {
            if (_VideoPlayer.isPlaying)
            {
                _WaitForStart = false;
            }
            yield return null;
        }

        while (!_Skip)
        {
            // Ends on natural completion or on any key press, and hides the cursor before leaving.
            if (!_VideoPlayer.isPlaying || Input.anyKeyDown)
            {
                Cursor.visible = false;
                _Skip = true;
            }
            yield return null;
        }

        yield return new WaitForSeconds(0.1f);
        SceneManager.LoadScene("MainMenu");
    }

    /// <summary>
    /// Settings are resolved in this order. If there is no file and defaults are assigned, the
    /// defaults are used. Otherwise the file is read and parsed. Any exception, such as a missing
    /// file with no defaults or invalid JSON, falls back to the defaults, or to hard-coded values
    /// when defaults are null.
    /// </summary>
    private void GetSettings(out bool censored, out GameSettings.languages language, out float audioVolume,out float musicVolume)
    {
        if (!System.IO.File.Exists(Application.persistentDataPath + "/gameSettings.json")&& defaultSettings!=null)
        {
            censored = defaultSettings.censored;
            language = defaultSettings.language;
            audioVolume = defaultSettings.audioVolume;
            musicVolume = defaultSettings.musicVolume;
            return; // no save file, use default settings
        }
        try
        {
            GameSettingsSaveLoad mainSettings = JsonUtility.FromJson<GameSettingsSaveLoad>(
                System.IO.File.ReadAllText(Application.persistentDataPath + "/gameSettings.json"));
            censored = mainSettings.censored;
            language = mainSettings.language;
            audioVolume = mainSettings.audioVolume;
            musicVolume = mainSettings.musicVolume;
        }
        catch (Exception e)
        {
            if (defaultSettings == null)
            {
                censored = false;
                language = default(GameSettings.languages);
                // Keeps the AudioSource's current volume, and music 1 makes the product in Start
                // equal to it.
                audioVolume = _Audio.volume;
                musicVolume = 1f;
                return;
            }
            censored = defaultSettings.censored;
            language = defaultSettings.language;
            audioVolume = defaultSettings.audioVolume;
            musicVolume = defaultSettings.musicVolume;
        }
    }
}
