/*
 * Simplest water decoration: activating shows its GameObject and deactivating hides it at once.
 */
using UnityEngine;

public class WaterBubbleDecoration : WaterDecoration
{
    public override void ActivateDecoration()
    {
        gameObject.SetActive(true);
    }

    public override void DeactivateDecoration()
    {
        gameObject.SetActive(false);
    }
}
