/*
 * Asset owning one HellArchitect control set. Input stays null and init must run before
 * enableSystem or disableSystem; each init call replaces the set.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "EngineAssets/Input/InputSystem")]
public class InputSystem : ScriptableObject
{
    private HellArchitect inputControl = null;
    public HellArchitect Input
    {
        get { return inputControl; }
    }


    public virtual void init()
    {
        inputControl = new HellArchitect();
    }

    public virtual void enableSystem()
    {
        inputControl.Enable();
    }

    public virtual void disableSystem()
    {
        inputControl.Disable();
    }
}
