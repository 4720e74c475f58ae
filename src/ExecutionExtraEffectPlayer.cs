/*
 * Plays an effect variant chosen by execution type, and freezes its animator while game time is
 * paused.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class ExecutionExtraEffectPlayer : MonoBehaviour
{
  [SerializeField]
  private Animator _animator = default;

  private int _typeHash = Animator.StringToHash("Type");
  private int _runHash = Animator.StringToHash("Run");

  public Animator GetAnimator()
  {
    return _animator;
  }

  private void Update()
  {
    if (GlobalDataContainer.It.timeController.isPaused)
      _animator.speed = 0;
    else
      _animator.speed = 1;
  }

  /// <summary>
  /// Fetches the Animator if none was assigned, because pooled instances may be played before the
  /// field is set.
  /// </summary>
  public void PlayExtraEffect(int executionType)
  {
    if (!_animator)
      _animator = GetComponent<Animator>();
    _animator.SetTrigger(_runHash);
    _animator.SetInteger(_typeHash, executionType);
  }
}
