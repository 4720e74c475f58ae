/*
 * Shows and hides a group of WaterDecoration children in one level. Activation turns this
 * GameObject on, then starts a delayed coroutine per decoration and spawns its bubble effect at
 * once. Deactivation does the same with the deactivation delay and despawn effect. Because the
 * coroutines run on this object, it must stay active until they finish. Effect instances are
 * destroyed after _fxDestructionDelay seconds.
 */
using System.Collections;
using UnityEngine;

public class WaterDecorationLevel : MonoBehaviour
{
    [Header("Delays")]
    [SerializeField] private float _activationDelay = 1f;
    [SerializeField] private float _fxDestructionDelay = 2f;

    [Header("FX Prefabs")]
    [SerializeField] private GameObject _spawnBubblesFX;
    [SerializeField] private GameObject _despawnBubblesFX;
    /// <summary>
    /// No default is given, so this is 0 unless set in the inspector.
    /// </summary>
    [SerializeField] private float _deactivationDelay;

    [Header("Decorations")]
    [SerializeField] private WaterDecoration[] _decorations;

    private bool _isActive;

    public bool IsActive => _isActive;
    /// <summary>
    /// Uses the local y, so the height is relative to the parent transform.
    /// </summary>
    public float SpawningHeight => transform.localPosition.y;

    [ContextMenu("GetChildren")]
    public void GetChildrenDecorations()
    {
        // Editor helper that fills _decorations from this object's children.
        // GetComponentsInChildren without arguments skips inactive children.
        _decorations = GetComponentsInChildren<WaterDecoration>();
    }

    /// <summary>
    /// SetActive(true) has to come before StartCoroutine, because Unity cannot start coroutines on
    /// an inactive GameObject.
    /// </summary>
    public void ActivateLevelDecorations()
    {
        _isActive = true;
        gameObject.SetActive(true);
        foreach (var decor in _decorations)
        {
            StartCoroutine(ActivationRoutine(decor, _activationDelay));
            HandleSpawnBubbleFX(decor);
        }
    }

    public void DeactivateLevelDecorations()
    {
        _isActive = false;
        foreach (var decor in _decorations)
        {
            StartCoroutine(DeactivationRoutine(decor, _deactivationDelay));
            HandleDespawnBubbleFX(decor);
        }
    }

    /// <summary>
    /// The effect is placed at the decoration's position plus FXSpawnOffset in x and y, keeping its
    /// z. For example, a decoration at (4, 2, 0) with offset (0, -1) spawns the effect at (4, 1,
    /// 0).
    /// </summary>
    private void HandleSpawnBubbleFX(WaterDecoration decor)
    {
        if (decor.UseSpawnFX)
        {
            Vector3 fxSpawnPos = new Vector3(decor.transform.position.x + decor.FXSpawnOffset.x, decor.transform.position.y + decor.FXSpawnOffset.y, decor.transform.position.z);
            GameObject fx = Instantiate(_spawnBubblesFX, fxSpawnPos, Quaternion.identity);
            Destroy(fx, _fxDestructionDelay);
        }
    }
    private void HandleDespawnBubbleFX(WaterDecoration decor)
    {
        if (decor.UseDespawnFX)
        {
            Vector3 fxSpawnPos = new Vector3(decor.transform.position.x + decor.FXSpawnOffset.x, decor.transform.position.y + decor.FXSpawnOffset.y, decor.transform.position.z);
            GameObject fx = Instantiate(_despawnBubblesFX, fxSpawnPos, Quaternion.identity);
            Destroy(fx, _fxDestructionDelay);
        }
    }

    private IEnumerator ActivationRoutine(WaterDecoration decorationToActivate, float delay)
    {
        yield return new WaitForSeconds(delay);
        decorationToActivate.ActivateDecoration();
    }

    private IEnumerator DeactivationRoutine(WaterDecoration decorationToActivate, float delay)
    {
        yield return new WaitForSeconds(delay);
        decorationToActivate.DeactivateDecoration();
    }
}
