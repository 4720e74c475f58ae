/*
 * Base for swappable building-slot sections. It is shown by default and toggled by activating its
 * object, with empty data and page hooks for subclasses to override.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class BuildingSlotSwappableElement : MonoBehaviour
{
    public OnHoverTipWindow tipWindow;
    public virtual bool CanBeShowed(BaseConstruction construction = null) {
        return true;
    }
    public virtual void turnOn() {
        gameObject.SetActive(true);
    }

    public virtual void turnOff()
    {
        gameObject.SetActive(false);
    }

    public virtual void setData(BaseConstruction construction) { 
        
    }

    /// <summary>
    /// A null window is logged and ignored, keeping the previous one.
    /// </summary>
    public void setTipWindow(OnHoverTipWindow tipWindow)
    {
        if (tipWindow != null)
        {
            this.tipWindow = tipWindow;
        }
        else { 
            Debug.LogError("tipwindow is null");
        }
    }

    public virtual void OnSecondPageActived()
    {
        
    }

    public virtual void OnSecondPageDeactivated()
    {
        
    }
}
