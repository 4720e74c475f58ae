/*
 * Toggles one of several panel windows, picked by the index last passed to onSelectedChange; it
 * starts at the first window.
 */
using UnityEngine;

public class Debug_OpenDebugWindow : MonoBehaviour
{
    public PanelWindow[] windows;

    int currentlySelected = 0;
    public virtual void onSelectedChange(int newSelected)
    {
        currentlySelected = newSelected;
    }

    public virtual void openWindow()
    {
        windows[currentlySelected].TogglePanel();
    }
   
}
