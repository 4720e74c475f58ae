/*
 * Shakes an image's rotation with DOTween. By default it shakes only around the Z axis, which is
 * the in-plane rotation of flat UI.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[CreateAssetMenu(menuName = "Studio/UI/UIAnimations/Effects/ShakeRotationEffect")]
public class ShakeRotationEffect : UIAnimationEffect
{
    [SerializeField]
    private float _duration = 1f;
    [SerializeField]
    private Vector3 _strentgh = new Vector3(0,0,1);
    [SerializeField]
    private int _vibrato = 10;
    [SerializeField]
    private float _randomness = 90f;
    [SerializeField]
    private bool _fadeOut = true;

    public override void Play(Image image)
    {
        // The strength vector lets each axis shake by a different amount, and a zero axis does not
        // shake.
        image.transform.DOShakeRotation(_duration, _strentgh, _vibrato, _randomness, _fadeOut);
    }
}
