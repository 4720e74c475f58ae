/*
 * Cross-fades a decoration from its gray sprite to its pink one by tweening both alphas with
 * DOTween over the same duration.
 */
using UnityEngine;
using DG.Tweening;

public class PinkDecoration : MonoBehaviour
{
    [SerializeField] private SpriteRenderer _pinkSprite;
    [SerializeField] private SpriteRenderer _graySprite;

    private void Awake()
    {

    }

    public void FadeToPink(float duration)
    {
        _graySprite.DOFade(0, duration);
        _pinkSprite.DOFade(1, duration);
    }
}
