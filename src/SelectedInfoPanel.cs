/*
 * Base panel whose setPanelData does nothing unless a subclass overrides it.
 */
using UnityEngine;


public class SelectedInfoPanel : PanelWindow
{
    public virtual void setPanelData() {

    }
}
