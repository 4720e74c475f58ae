/*
 * Keeps particle systems on direct children in step with the game's pause state. It subscribes to
 * OnPauseChanged while enabled and applies the current state when enabled.
 */
using UnityEngine;

public class StopPlayParticlesInChildren : MonoBehaviour
{
    void OnEnable()
    {
        if(GlobalDataContainer.It?.timeController != null)
        {
            GlobalDataContainer.It.timeController.OnPauseChanged += OnPausedChangeHandler;

            if(GlobalDataContainer.It.timeController.isPaused)
            {
                // Systems enabled mid-pause are paused without waiting for the next change.
                OnPausedChangeHandler(true);
            }
        }
    }

    private void OnPausedChangeHandler(bool isPaused)
    {
        // Iterating a Transform visits direct children only, so deeper descendants are left alone.
        foreach (Transform child in transform)
        {
            if(child.TryGetComponent<ParticleSystem>(out ParticleSystem particle))
            {
                if (isPaused)
                {
                    particle.Pause();
                }
                else
                {
                    particle.Play();
                }
            }
        }
    }

    void OnDisable()
    {
        if(GlobalDataContainer.It?.timeController != null)
        {
            GlobalDataContainer.It.timeController.OnPauseChanged -= OnPausedChangeHandler;
        }
    }
}
