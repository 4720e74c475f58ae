/*
 * Base component that passes the time controller's pause changes to an overridable
 * HandlePauseChanged. It subscribes while enabled and unsubscribes on disable.
 */
using UnityEngine;

public class PauseEventListener : MonoBehaviour
{
    protected void OnEnable()
    {
        if (GlobalDataContainer.It?.timeController == null)
        {
            return;
        }

        GlobalDataContainer.It.timeController.OnPauseChanged += HandlePauseChanged;
        // Calls the handler at once when enabled during a pause, so subclasses start in the paused
        // state.
        if (GlobalDataContainer.It.timeController.isPaused)
        {
            HandlePauseChanged(true);
        }
    }

    protected virtual void HandlePauseChanged(bool isPaused)
    {

    }

    protected void OnDisable()
    {
        if (!GlobalDataContainer.It?.timeController)
        {
            return;
        }

        GlobalDataContainer.It.timeController.OnPauseChanged -= HandlePauseChanged;
    }
}
