/*
 * Fades an image's alpha to one value and then, on completion, to a second value, each over its
 * own duration via DOTween.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[CreateAssetMenu(menuName = "Studio/UI/UIAnimations/Effects/FadeInOutEffect")]
public class FadeInOutEffect : UIAnimationEffect
{
    [SerializeField]
    private float _fadeInValue;
    [SerializeField]
    private float _fadeInTime = 1f;
    [SerializeField]
    private float _fadeOutTime = 1f;
    [SerializeField]
    private float _fadeOutValue = 1f;

    public override void Play(Image image)
    {
        // With the defaults, the image first fades to alpha 0 over 1 second and then back to 1.
        image.DOFade(_fadeInValue, _fadeInTime).OnComplete(() =>
        {
            image.DOFade(_fadeOutValue, _fadeOutTime);
        });
    }
}
