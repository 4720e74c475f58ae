/*
 * Base for water decorations: subclasses define activation and deactivation, and spawn and despawn
 * effect settings are exposed read-only.
 */
using UnityEngine;

public abstract class WaterDecoration : MonoBehaviour
{
    [SerializeField] protected bool _useSpawnFX = true;
    [SerializeField] protected bool _useDespawnFX = true;
    [SerializeField] protected Vector2 _fxOffset;
    public bool UseSpawnFX => _useSpawnFX;
    public bool UseDespawnFX => _useDespawnFX;
    public Vector2 FXSpawnOffset => _fxOffset;
    public abstract void ActivateDecoration();
    public abstract void DeactivateDecoration();
}
