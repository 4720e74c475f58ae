/*
 * Tweens a text element's colour to the one stored by SetEndColor, taking 1 / _animationSpeed
 * seconds per loop.
 */
using DG.Tweening;
using UnityEngine;

public class TextAnimationColor : TextAnimation
{
    private Color _endColor;

    public override void StartAnimation(TextElement textElement)
    {
        textElement.Text.DOColor(_endColor, 1f / _animationSpeed).SetLoops(loopCount, loopType).Restart();
    }

    public void SetEndColor(Color endColor)
    {
        _endColor = endColor;
    }
}
