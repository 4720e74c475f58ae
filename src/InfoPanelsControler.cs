using UnityEngine;

/// <summary>
/// The small info panels that follow the pointer over the map, picked by index, e.g. 2 for the
/// overlay pointers.
/// </summary>
public class InfoPanelsControler : MonoBehaviour
{
    public SimpleInfoPanel[] infoPanels;

    public SimpleInfoPanel getInfoPanel(int index)
    {
        return infoPanels[index];
    }

    /// <summary>
    /// Moves every panel to the screen position, so whichever is shown sits there.
    /// </summary>
    public void setScreenPosition(Vector2 pos)
    {
        foreach (SimpleInfoPanel panel in infoPanels)
        {
            panel.setScreenPosition(pos);
        }
    }

    public void hideAll()
    {
        foreach (SimpleInfoPanel panel in infoPanels)
        {
            panel.TogglePanel(false);
        }
    }
}
