/*
 * Makes an image's transform jump in place with DOTween, using its current local position as both
 * start and end point.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[CreateAssetMenu(menuName = "Studio/UI/UIAnimations/Effects/JumpEffect")]
public class JumpEffect : UIAnimationEffect
{
    [SerializeField]
    private float _jumpPower = 1f;
    [SerializeField]
    private int _amountOfJumps = 1;
    [SerializeField]
    private float _duration = 1f;
    [SerializeField]
    private bool _snapping = false;

    public override void Play(Image image)
    {
        // Jump height is _jumpPower, and snapping rounds the tweened values to integers.
        image.transform.DOLocalJump(image.transform.localPosition,_jumpPower,_amountOfJumps,_duration,_snapping);
    }
}
