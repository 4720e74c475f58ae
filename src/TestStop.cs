/*
 * Animation effect that, when played, moves the image to the world position of the assigned
 * RectTransform.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(menuName = "Elvero/UI/UIAnimations/Effects/Stop")]
public class TestStop : UIAnimationEffect
{
    public RectTransform transform;
    public override void Play(Image image)
    {
        image.transform.position = transform.position;
    }
}
