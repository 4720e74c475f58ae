/*
 * Plays the intro video with a skip label, then loads the "LoadMenu" scene. The start coroutine
 * picks the censored or normal clip and sets the video's audio volume. It grows the label, waits
 * for any key or the end of the video, then shrinks the label and loads the next scene.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
using ZalvaTor;

public class IntroMenu : MonoBehaviour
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

    bool _WaitForStart;
    bool _Skip;

    private IEnumerator Start()
    {
        _VideoPlayer.clip = settings.isCensored ? _ClipCensored : _ClipNormal;
        _VideoPlayer.Play();

        // Per-track volume applies only when the player routes audio directly. In that case each
        // controlled track gets _Volume.
        if (_VideoPlayer.canSetDirectAudioVolume)
        {
            for (ushort i = 0; i < _VideoPlayer.controlledAudioTrackCount; ++i)
            {
                _VideoPlayer.SetDirectAudioVolume(i, _Volume);
            }
        }

        _SkipText.updateText(_Loc);
        _SkipLabel.text = _SkipText.getText(settings.language.selectedLanguage);

        _Skip = false;
        _WaitForStart = true;
        float t = 0;
        float maxt = 0.3f;
        // The label grows over 0.3 seconds, even before the video starts playing.
        while (t < maxt)
        {
            t += Time.deltaTime;
            var vt = Mathf.SmoothStep(0, 1, t / maxt);
            _SkipLabel.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, vt);
            yield return null;
        }

        _SkipLabel.transform.localScale = Vector3.one;

        while (!_Skip)
        {
            // Until playback is reported, neither key presses nor a stopped video end the intro.
            // This keeps a video that has not started yet from skipping at once.
            if (_WaitForStart)
            {
                if (_VideoPlayer.isPlaying)
                {
                    _WaitForStart = false;
                }
            }
            else if (!_VideoPlayer.isPlaying || Input.anyKeyDown)
            {
                _Skip = true;
            }

                yield return null;
        }

        // The label shrinks back to zero over 0.3 seconds before the scene change.
        t = 0;
        maxt = 0.3f;
        while (t < maxt)
        {
            t += Time.deltaTime;
            var vt = Mathf.SmoothStep(0, 1, t / maxt);
            _SkipLabel.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, vt);
            yield return null;
        }

        _SkipLabel.transform.localScale = Vector3.zero;

        SceneManager.LoadScene("LoadMenu");
    }
}
