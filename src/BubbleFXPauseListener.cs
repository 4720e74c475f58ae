/*
 * Pauses the assigned particle system while the game is paused and plays it again on resume, after
 * the base handler runs.
 */
using UnityEngine;

public class BubbleFXPauseListener : PauseEventListener
{
    [SerializeField] private ParticleSystem _particlesSystem;

    protected override void HandlePauseChanged(bool isPaused)
    {
        base.HandlePauseChanged(isPaused);
        if (isPaused)
        {
            _particlesSystem.Pause();
        }
        else
        {
            _particlesSystem.Play();
        }
    }
}
