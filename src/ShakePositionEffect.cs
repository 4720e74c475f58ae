/*
 * Shakes an image's transform position with DOTween, using serialized duration, strength, vibrato,
 * randomness, snapping and fade-out settings.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[CreateAssetMenu(menuName = "Studio/UI/UIAnimations/Effects/ShakePositonEffect")]
public class ShakePositionEffect : UIAnimationEffect
{
    [SerializeField]
    private float _duration = 1f;
    [SerializeField]
    private float _strentgh = 1f;
    [SerializeField]
    private int _vibrato = 10;
    [SerializeField]
    private float _randomness = 90f;
    [SerializeField]
    private bool _snapping = false;
    [SerializeField]
    private bool _fadeOut = true;

    public override void Play(Image image)
    {
        // When _fadeOut is true, the shake weakens smoothly within the duration. _randomness is in
        // degrees and defaults to 90.
        image.transform.DOShakePosition(_duration,_strentgh,_vibrato,_randomness,_snapping,_fadeOut);
    }
}
