/*
 * Pauses the child particle system while the game time is paused, and resumes it afterwards only
 * if it was playing when the pause began.
 */
using UnityEngine;

public class TimeScaleParticle : MonoBehaviour
{
    private ParticleSystem particleSystem;

    private bool shouldBePlaying;
    
    private void Awake()
    {
        particleSystem = GetComponentInChildren<ParticleSystem>();
        // Awake applies the current pause state before OnEnable subscribes and applies it again.
        OnPauseChanged(GlobalDataContainer.It.timeController.isPaused);
    }

    private void OnDisable()
    {
        GlobalDataContainer.It.timeController.OnPauseChanged -= OnPauseChanged;
    }

    private void OnEnable()
    {
        GlobalDataContainer.It.timeController.OnPauseChanged += OnPauseChanged;
        OnPauseChanged(GlobalDataContainer.It.timeController.isPaused);
    }

    private void OnPauseChanged(bool isPaused)
    {
        if (isPaused)
        {
            // Remembers whether the particles were running, so unpausing does not start a system
            // that was stopped.
            shouldBePlaying = particleSystem.isPlaying;
            if (!shouldBePlaying) return;
            
            particleSystem.Pause();
        }
        else
        {
            if (!shouldBePlaying) return;
            
            particleSystem.Play();
        }
    }
}
