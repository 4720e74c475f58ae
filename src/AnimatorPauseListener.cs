/*
 * Freezes or resumes an Animator when the pause state changes by setting its speed to 0 or 1. If
 * none is assigned, it looks one up on the same GameObject; if none is found, it does nothing.
 */
using UnityEngine;

public class AnimatorPauseListener : PauseEventListener
{
    [SerializeField] private Animator _animator;

    protected override void HandlePauseChanged(bool isPaused)
    {
        if (!_animator)
            _animator = gameObject.GetComponentCached<Animator>(false);

        if (!_animator)
            return;

        if (!isPaused)
        {
            _animator.speed = 1;
        }
        else
        {
            _animator.speed = 0;
        }
    }
}
