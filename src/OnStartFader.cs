using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// I use it to fade in image from black to visible (I use it to fade in splash image after user
/// waits some time, that's a simple visual update
/// </summary>
public class OnStartFader : MonoBehaviour
{
    [SerializeField] private Image _faderImage;
    [SerializeField] private float _fadeDuration = 1f;
    [SerializeField] private float _initialDelay = 1f;

    private void Awake()
    {
        _faderImage.gameObject.SetActive(true);
        // Opaque black at Awake, before the first frame, so the underlying image never shows
        // before the fade begins.
        _faderImage.color = new Color(0, 0, 0, 1);
    }

    private void Start()
    {
        StartCoroutine(FadeCanvasRoutine());
    }

    private IEnumerator FadeCanvasRoutine()
    {
        yield return new WaitForSeconds(_initialDelay);
        // Fades to zero alpha over _fadeDuration seconds, ignoring the time scale, after the
        // initial delay.
        _faderImage.CrossFadeAlpha(0, _fadeDuration, true);
    }
}
