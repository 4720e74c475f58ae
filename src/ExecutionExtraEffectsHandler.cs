/*
 * Places a pooled effect at the executed character, shifted by a per-type offset, and returns the
 * effect to the pool when its animation nearly ends.
 */
using System.Collections;
using UnityEngine;

public class ExecutionExtraEffectsHandler : MonoBehaviour
{
  [SerializeField]
  private ExecutionExtraEffectPlayer _playerPrefab = default;
  [SerializeField]
  private ExecutionOffset[] _offsets = default;

  private readonly WaitForEndOfFrame _endFrame = new WaitForEndOfFrame();

  public void DisplayExtraEffects(int executionType, Character characterToExecute)
  {
    ExecutionExtraEffectPlayer effectPlayer = ObjectsPoolManager.CreatePooled(_playerPrefab.gameObject).GetComponentCached<ExecutionExtraEffectPlayer>();
    effectPlayer.transform.position = characterToExecute.transform.position + CalculatePosition(executionType);
    effectPlayer.PlayExtraEffect(executionType);
    StartCoroutine(DeactivationRoutine(effectPlayer.GetAnimator()));
  }

  /// <summary>
  /// If several entries match, the last one wins; if none match, the offset is zero.
  /// </summary>
  private Vector3 CalculatePosition(int executionType)
  {
    Vector3 offset = Vector3.zero;
    foreach (var item in _offsets)
    {
      if (item.ExecutionType == executionType)
        offset = new Vector3(item.Offset.x, item.Offset.y, 0);
    }
    return offset;
  }

  private IEnumerator DeactivationRoutine(Animator animator)
  {
    yield return _endFrame;
    yield return _endFrame;

    // Returns the object to the pool once the current state passes 98% of its normalized time.
    while (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.98f)
      yield return null;

    ObjectsPoolManager.DestroyPooled(animator.gameObject);
  }
}
