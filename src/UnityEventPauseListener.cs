/*
 * Forwards every pause change to a UnityEvent set in the inspector; the paused flag is not passed
 * on.
 */
using UnityEngine;
using UnityEngine.Events;

public class UnityEventPauseListener : PauseEventListener{
    [SerializeField] UnityEvent OnPauseChanged = new UnityEvent();

    protected override void HandlePauseChanged(bool isPaused){
        OnPauseChanged?.Invoke();
    }
}
