/*
 * Base asset for devil effects. Subclasses supply the effect type and the overlay range, and react
 * when a devil starts or ends its effect.
 */
using UnityEngine;

public class DevilEffect : ScriptableObject
{
    public enum Type
    {
        Production,
        Treasure,
        Research,
        Suffering,
    }
    
    /// <summary>
    /// Unless overridden, these getters return the defaults: Production, 0 and false. The start and
    /// end hooks below do nothing.
    /// </summary>
    public virtual Type EffectType { get; }

    protected virtual float OverlayRange { get; }
    public virtual bool FullRange { get; }

    public float GetOverlayRange()
    {
        // A full-range effect reports a fixed 100000 in place of its own range.
        if (FullRange) return 100000;
        return OverlayRange;
    }

    public virtual void StartEffect(DevilObject devil)
    {

    }

    public virtual void EndEffect(DevilObject devil)
    {

    }
}
