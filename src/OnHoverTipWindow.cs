/// <summary>
/// The tooltip shown while the pointer rests on a UI element; the same window as OnClickTipWindow,
/// which can also be closed by a call.
/// </summary>
public class OnHoverTipWindow : OnClickTipWindow
{
    public void disableObject()
    {
        SetActive(false);
    }
}
