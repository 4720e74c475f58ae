using TMPro;

/// <summary>
/// An info panel with a title bar that can be toggled open and shut.
/// </summary>
public class PanelWindow : SimpleInfoPanel
{
    public TextMeshProUGUI windowTitle;

    /// <summary>
    /// Opens a closed window and closes an open one.
    /// </summary>
    public void TogglePanel()
    {
        TogglePanel(!IsActiveSelf());
    }

    public void setWindowTitle(string title)
    {
        windowTitle.text = title;
    }
}
