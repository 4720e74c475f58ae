/*
 * Punches an image's scale with DOTween, briefly pushing it by _punch and springing back to the
 * original scale.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[CreateAssetMenu(menuName = "Studio/UI/UIAnimations/Effects/ScalePunchEffect")]
public class ScalePunchEffect : UIAnimationEffect
{
    [SerializeField]
    private Vector3 _punch = new Vector3(1f,1f,1f);
    [SerializeField]
    private float _duration = 1f;
    [SerializeField]
    private int _vibrato = 10;
    [SerializeField]
    private float _elasticity = 1f;

    public override void Play(Image image)
    {
        // _vibrato sets the number of oscillations, and _elasticity, from 0 to 1, sets how far the
        // scale overshoots when bouncing back.
        image.transform.DOPunchScale(_punch, _duration, _vibrato, _elasticity);
    }
}
