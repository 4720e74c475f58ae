using UnityEngine;

/// <summary>
/// Handles the panel to show traits of character
/// </summary>
public class BuildingParemeterElement : BaseComponentCacheBehaviour
{
    public SelectedInfoPanel_Character panel;
    public int index;

    public void showTooltip()
    {
        Vector2 pos = calculateTooltipPosition();
        panel.onStartHoverTrait(pos, index);
    }

    /// <summary>
    /// The horizontal offset scales with screen width. At 2244 pixels the factor is 2, so the tip
    /// sits 200 pixels right of the cursor.
    /// </summary>
    Vector2 calculateTooltipPosition()
    {
        float referenceWidth = 1122f;  // Reference screen width from CanvasScaler
        float referenceOffset = 40f;   // Reference offset from CanvasScaler (in pixels)
        float buffer = 100f;

        // Calculate the scale factor based on current screen width
        float screenScaleFactor = Screen.width / referenceWidth;
        Vector3 mousePos = Input.mousePosition;
      
        float scaledOffset = screenScaleFactor * buffer;

        // Calculate tooltip position
        Vector2 tooltipPosition = new Vector2(
            mousePos.x + scaledOffset,
            transformCached.position.y + referenceOffset
        );

        return tooltipPosition;
    }

    public void hideTooltip()
    {
        panel.onEndHover();
    }
}
