/*
 * Blinks an image's color with DOTween. It tweens to the target color, then tweens back when the
 * first tween completes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[CreateAssetMenu(menuName = ("Studio/UI/UIAnimations/Effects/BlinkColor"))]
public class BlinkColorEffect : UIAnimationEffect
{
    [SerializeField]
    private float _fadeInTime = 1f;
    [SerializeField]
    private float _fadeOutTime = 1f;
    [SerializeField]
    private Color _targetColor = Color.gray;

    public override void Play(Image image)
    {
        // The color is captured before tweening, so the second tween returns to the starting color
        // and not to the target.
        var originalColor = image.color;
        image.DOColor(_targetColor, _fadeInTime).OnComplete(() =>
        {
            image.DOColor(originalColor, _fadeOutTime);
        });
    }
}
