/*
 * Shows four paused-view frame objects while the game is paused and hides them when it resumes,
 * driven by the time controller's OnPauseChanged event. The component subscribes on enable and
 * unsubscribes on disable. Both steps are skipped when the global container or its time controller
 * is missing.
 */
using UnityEngine;

/// <summary>
/// Paused view script
/// </summary>
public class PausedGameInfo : MonoBehaviour
{
    [SerializeField] private GameObject pausedTopPart;
    [SerializeField] private GameObject pausedBottomPart;
    [SerializeField] private GameObject pausedLeftPart;
    [SerializeField] private GameObject pausedRightPart;

    private void OnEnable()
    {
            // If the container is not ready at enable time, no subscription is made and pause
            // changes go unnoticed until the next enable.
            if(GlobalDataContainer.It == null)
            {
                return;
            }
            if(GlobalDataContainer.It.timeController == null)
            {
                return;
            }
        GlobalDataContainer.It.timeController.OnPauseChanged += HandleOnPauseChanged;
    }

    private void OnDisable()
    {
            if(GlobalDataContainer.It == null)
            {
                return;
            }
            if(GlobalDataContainer.It.timeController == null)
            {
                return;
            }
        GlobalDataContainer.It.timeController.OnPauseChanged -= HandleOnPauseChanged;
    }

    /// <summary>
    /// Public so the frame can also be shown or hidden directly, without waiting for a pause event.
    /// </summary>
    public void ShowPausedGameInfo()
    {
        pausedTopPart.SetActive(true);
        pausedBottomPart.SetActive(true);
        pausedLeftPart.SetActive(true);
        pausedRightPart.SetActive(true);
    }
    
    public void HidePausedGameInfo()
    {
        pausedTopPart.SetActive(false);
        pausedBottomPart.SetActive(false);
        pausedLeftPart.SetActive(false);
        pausedRightPart.SetActive(false);
    }

    /// <summary>
    /// A true flag shows all four parts and a false flag hides them.
    /// </summary>
    private void HandleOnPauseChanged(bool isPaused)
    {
        if (isPaused)
        {
            ShowPausedGameInfo();
        }
        else
        {
            HidePausedGameInfo();
        }
    }
}
