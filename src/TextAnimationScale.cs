/*
 * Scales a text element from a start scale, one by default, to the end scale set by SetEndScale,
 * easing in and out over 1 / _animationSpeed seconds per loop.
 */
using DG.Tweening;
using UnityEngine;

public class TextAnimationScale : TextAnimation
{
    private Vector3 _startScale = Vector3.one;
    private Vector3 _endScale;

    public override void StartAnimation(TextElement textElement)
    {
        textElement.transformCached.localScale = _startScale;
        textElement.transformCached.DOScale(_endScale, 1f / _animationSpeed).SetEase(Ease.InOutQuad).SetLoops(loopCount, loopType).Restart();
    }

    public void SetStartScale(Vector3 startScale)
    {
        _startScale = startScale;
    }

    public void SetEndScale(Vector3 endScale)
    {
        _endScale = endScale;
    }
}
