/*
 * Starts the shared input controls in init and tracks the pointer. While enabled, it listens to
 * the Point action of the UI map in the assigned asset and writes each value to the static
 * PointerPos.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Rendering.Universal;

public class InputController : BaseObject
{
    InputSystem input;
    public InputActionAsset _HA;
    InputActionMap actionMap;
    InputAction action;
    public static Vector2 PointerPos;

    override public void init()
    {
        base.init();
        input = GlobalDataContainer.It.inputSystem;
        input.init();
        input.enableSystem();
    }

    /// <summary>
    /// Needs init to have run first, since init assigns input.
    /// </summary>
    public void DisableInput()
    {
        input.disableSystem();
    }


    private void OnEnable()
    {
        actionMap = _HA.FindActionMap("UI");
        action = actionMap.FindAction("Point");
        action.performed += PointerMove;
    }

    private void OnDisable()
    {
        action.performed -= PointerMove;
    }

    private void PointerMove(InputAction.CallbackContext obj)
    {
        PointerPos = obj.ReadValue<Vector2>();
    }
}
