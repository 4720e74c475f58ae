/*
 * Moves a text element in world space at constant speed between two positions that the setters
 * store for StartAnimation.
 */
using DG.Tweening;
using UnityEngine;

public class TextAnimationMovement : TextAnimation
{
    private Vector3 _startPosition;
    private Vector3 _endPosition;

    public override void StartAnimation(TextElement textElement)
    {
        // Snapping to the start first makes every call begin from the same place.
        textElement.transformCached.position = _startPosition;
        textElement.transformCached.DOMove(_endPosition, 1f / _animationSpeed).SetEase(Ease.Linear).SetLoops(loopCount, loopType).Restart();
    }

    public void SetStartPosition(Vector3 startPosition)
    {
        _startPosition = startPosition;
    }

    public void SetEndPosition(Vector3 endPosition)
    {
        _endPosition = endPosition;
    }
}
