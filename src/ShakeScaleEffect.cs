/*
 * Shakes an image's transform scale with DOTween, using serialized duration, strength, vibrato,
 * randomness and fade-out settings.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[CreateAssetMenu(menuName = "Studio/UI/UIAnimations/Effects/ShakeScaleEffect")]
public class ShakeScaleEffect : UIAnimationEffect
{
    [SerializeField]
    private float _duration = 1f;
    [SerializeField]
    private float _strentgh = 1;
    [SerializeField]
    private int _vibrato = 10;
    [SerializeField]
    private float _randomness = 90f;
    [SerializeField]
    private bool _fadeOut = true;

    public override void Play(Image image)
    {
        // _vibrato is the number of oscillations. When _fadeOut is true, the shake dies down
        // smoothly within _duration.
        image.transform.DOShakeScale(_duration, _strentgh, _vibrato, _randomness, _fadeOut);
    }
}
