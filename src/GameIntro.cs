/*
 * Plays the opening video, then loads the main menu. The start coroutine reads the saved or
 * default settings, which set the audio volume, the censored or normal clip and the skip label's
 * language. It waits until the video reports it is playing, then grows the skip label. The label
 * shrinks again once playback passes 7.5 seconds, or when the player skips. Any key press or the
 * end of the video shows the skip screen and loads the "MainMenu" scene 0.1 seconds later.
 */
using System;
using System.Collections;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
using ZalvaTor;

public class GameIntro : MonoBehaviour
{
    [SerializeField]
    VideoPlayer _VideoPlayer;
    [SerializeField]
    VideoClip _ClipNormal;
    [SerializeField]
    VideoClip _ClipCensored;
    [SerializeField]
    TextMeshProUGUI _SkipLabel;
    [SerializeField]
    ObjectLocalizedText _SkipText;
    [SerializeField]
    GoogleSheetDocumentLocalization _Loc;
    [SerializeField]
    HellSettings settings;
    [SerializeField]
    float _Volume;
    [SerializeField]
    AudioSource _Audio;
    [SerializeField]
    AudioSettings _AudioSettings;
    [SerializeField]
    GameObject _SkipScreen;

    public GameSettings defaultSettings;

    bool _WaitForStart;
    bool _Skip;
    Vector3 _SkipLabelTargetScale;

    private IEnumerator Start()
    {
        GetSettings(out var censored, out var language, out var audioVolume, out var musicVolume);

        QualitySettings.vSyncCount = 1;

        // Master and music volumes multiply, for example 0.8 × 0.5 gives 0.4.
        float _RealVol = audioVolume * musicVolume;


        _Audio.volume = _RealVol;

        _VideoPlayer.clip = censored ? _ClipCensored : _ClipNormal;
        _VideoPlayer.Play();

        _SkipText.updateText(_Loc);
        // The language enum's integer value is used as the language index for the skip text.
        _SkipLabel.text = _SkipText.getText((int) language);

        _Skip = false;
        _WaitForStart = true;
        float t = 0;
        float maxt = 0.3f;

        // Skip input is not checked until playback starts, so a video that has not begun yet is
        // not taken for one that has ended.
        while (_WaitForStart)
        {
            if (_VideoPlayer.isPlaying)
            {
                _WaitForStart = false;
            }
            yield return null;
        }


        while (t < maxt)
        {
            t += Time.deltaTime;
            // SmoothStep eases the label's growth over 0.3 seconds. At t = 0.15 the ratio is 0.5,
            // which gives a scale of 0.5.
            var vt = Mathf.SmoothStep(0, 1, t / maxt);
            _SkipLabel.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, vt);
            yield return null;
        }

        _SkipLabel.transform.localScale = Vector3.one;


        bool timeHideLabel = false;
        bool skipBeforeTime = false;
        bool wasTimeHideLabel = false;

        // The loop keeps running after a skip while the timed hide animation is still in progress,
        // so that shrink always finishes.
        while (!_Skip || timeHideLabel)
        {
            // The wasTimeHideLabel flag lets the timed hide start only once, even though the video
            // time stays above 7.5.
            if (_VideoPlayer.time > 7.5f && !timeHideLabel && !wasTimeHideLabel)
            {
                wasTimeHideLabel = true;
                timeHideLabel = true;
                // This marks the label as already hidden, so the shrink after the loop is not
                // played a second time.
                skipBeforeTime = true;
                t = 0;
                maxt = 0.3f;
            }

            if (!_VideoPlayer.isPlaying || Input.anyKeyDown)
            {
                Cursor.visible = false;
                _Skip = true;
            }

            if (timeHideLabel)
            {
                if (t < maxt)
                {
                    t += Time.deltaTime;
                    var vt = Mathf.SmoothStep(0, 1, t / maxt);
                    _SkipLabel.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, vt);
                    yield return null;
                }
                else
                {
                    _SkipLabel.transform.localScale = Vector3.zero;
                    timeHideLabel = false;
                }
            }

            yield return null;
        }

        // This runs only when the player skipped before the 7.5-second mark. The shrink starts
        // from whatever scale the label has at that moment.
        if (!skipBeforeTime)
        {
            Vector3 startSize = _SkipLabel.transform.localScale;

            t = 0;
            maxt = 0.3f;

            while (t < maxt)
            {
                t += Time.deltaTime;
                var vt = Mathf.SmoothStep(0, 1, t / maxt);
                _SkipLabel.transform.localScale = Vector3.Lerp(startSize, Vector3.zero, vt);
                yield return null;
            }
        }

        _SkipLabel.transform.localScale = Vector3.zero;

        _SkipScreen.SetActive(true);

        // One short wait lets the activated skip screen render before the synchronous scene load.
        yield return new WaitForSeconds(0.1f);
        SceneManager.LoadScene("MainMenu");
    }
    /// <summary>
    /// Picks the settings source in order: the defaults when no save file exists and defaults are
    /// assigned, then the JSON save file, then the defaults again if reading fails.
    /// </summary>
    void GetSettings(out bool censored, out GameSettings.languages language, out float audioVolume, out float musicVolume)
    {
        if(!File.Exists((Application.persistentDataPath + "/gameSettings.json")) &&  defaultSettings!= null)
        {
            censored = defaultSettings.censored;
            language = defaultSettings.language;
            audioVolume = defaultSettings.audioVolume;
            musicVolume = defaultSettings.musicVolume;
            return;
        }
        try
        {
            GameSettingsSaveLoad loaded = JsonUtility.FromJson<GameSettingsSaveLoad>(File.ReadAllText(Application.persistentDataPath + "/gameSettings.json"));
            censored = loaded.censored;
            language = loaded.language;
            audioVolume = loaded.audioVolume;
            musicVolume = loaded.musicVolume;
        }
        catch (Exception)
        {
            // With no defaults assigned, fallback values are used. The audio volume is the
            // AudioSource's current volume, and the music multiplier is 1, so the volume is
            // unchanged.
            if (defaultSettings == null)
            {
                censored = false;
                language = default(GameSettings.languages);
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
