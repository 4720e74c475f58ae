/*
 * Plays a set of DOTween-based effects on a target image, optionally after a delay. Both
 * PlayAnimation overloads do nothing when the image or the effect array is missing. The
 * parameterless one waits the serialized delay only when it is positive; the overload with a
 * parameter always schedules through Invoke. StopAnimation completes the transform's tweens and
 * then plays the stop effect.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIAnimationPlayer : MonoBehaviour
{
    [SerializeField] private Image _targetImage;
    public Image TargetImage { get => _targetImage; set => _targetImage = value; }
    [SerializeField] private UIAnimationEffect[] _effects;
    [SerializeField] float delay;
    public TestStop stopAnimEffect;

    [ContextMenu("Test Play")]
    public void PlayAnimation() {
        if (!_targetImage) return;
        if (_effects == null) return;
        if (delay > 0) {
            Invoke(nameof(PlayEffects), delay);
        } else {
            PlayEffects();
        }
    }

    public void PlayAnimation(float delay = 0) {
        if (!_targetImage) return;
        if (_effects == null) return;
        Invoke(nameof(PlayEffects), delay);
    }

    private void PlayEffects() {
        foreach (var effect in _effects) {
            if (!effect) continue;
            // Restarting the tweens on the image and its transform before each effect makes every
            // play start from the beginning. Null entries are skipped.
            _targetImage.DORestart();
            _targetImage.transform.DORestart();
            effect.Play(_targetImage);
        }
    }

    public void StopAnimation() {
        foreach (var effect in _effects) {
            if (!effect) continue;

            // false completes the tweens without firing their callbacks.
            _targetImage.transform.DOComplete(false);
        }

        // stopAnimEffect must be assigned, or this throws a NullReferenceException.
        stopAnimEffect.Play(_targetImage);
    }
}
