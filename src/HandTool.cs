/*
 * Shows the special sprite while the SpikedTools perk is active and the regular one otherwise. It
 * refreshes on enable and whenever HellProgressController raises HandToolChanged.
 */
using UnityEngine;

public class HandTool : MonoBehaviour
{
    public Sprite regular;
    public Sprite special;
    public SpriteRenderer myRenderer;

    private void OnEnable()
    {
        // Subscribed only while enabled, so disabled tools skip updates until re-enabled.
        HellProgressController.HandToolChanged += UpdateView;
        UpdateView();
    }

    private void OnDisable()
    {
        HellProgressController.HandToolChanged -= UpdateView;
    }

    private void UpdateView()
    {
        var configsController = GlobalDataContainer.It.hellProgressController;
        bool flag = configsController != null &&
                    configsController.Config != null &&
                    configsController.IsPerkActive(HellProgressPerkName.SpikedTools);

        myRenderer.sprite = flag ? special : regular;
    }
}
