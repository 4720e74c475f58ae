/*
 * Keeps a count of new items for one category. Each increase shows the badge, the badge hides when
 * the count falls to zero or below, and every change plays the animation.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// Button badge that shows how many newly researched constructions wait in its category.
/// </summary>
public class ConstructionNotificationButton : MonoBehaviour
{
    [SerializeField] private ConstructionCategoryLabel label;
    [SerializeField] private GameObject notificator;
    [SerializeField] private TextMeshProUGUI text;
    private int notificationValue;
    [SerializeField] private UIAnimationPlayer animationPlayer;

    public ConstructionCategoryLabel Label { get => label; }
    public int NotificationCount { get => notificationValue; }

    public void increaseNotificationCount()
    {
        notificationValue++;
        if (notificator != null)
        {
            notificator.gameObject.SetActive(true);
        }
        // Counts above 99 display as 99+, so 120 shows 99+ while 99 shows 99.
        text.text = notificationValue > 99 ? "99+" : notificationValue.ToString();
        animationPlayer.PlayAnimation();
    }

    public void decreaseNotificationCount()
    {
        notificationValue--;
        // At zero the badge hides, but the label is still rewritten, to 0.
        if (notificationValue <= 0)
        {
            notificator.gameObject.SetActive(false);
        }
        text.text = notificationValue > 99 ? "99+" : notificationValue.ToString();
        animationPlayer.PlayAnimation();
    }
}
