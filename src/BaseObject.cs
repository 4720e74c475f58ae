using System;
using UnityEngine;

/// <summary>
/// Base of the game's controllers and characters. Instead of Unity's Update they are driven by the
/// ObjectsManager they name: it keeps them sorted by order, calls init once, then onUpdate and
/// onFixedUpdate with the game's time, and hands on each change of the game state.
/// </summary>
public class BaseObject : BaseComponentCacheBehaviour, IComparable<BaseObject>
{
    /// <summary>
    /// The manager this object joins when it wakes; an object without one is driven by nobody.
    /// </summary>
    public ObjectsManager objectsManager;

    /// <summary>
    /// Place in the manager's list: a lower order is inited and updated first.
    /// </summary>
    public int order;

    /// <summary>
    /// Set by the subclasses once their init has run, so that a later init call can skip it.
    /// </summary>
    protected bool inited;

    protected virtual void Awake()
    {
        if (objectsManager != null)
        {
            objectsManager.addObject(this);
        }
    }

    protected virtual void OnDestroy()
    {
        if (objectsManager != null)
        {
            objectsManager.removeObject(this);
        }
    }

    public virtual void init()
    {
    }

    public virtual void onUpdate(float delta)
    {
    }

    public virtual void onFixedUpdate(float fixedDelta)
    {
    }

    public virtual void onChangeState(GameSystem.GameState newState)
    {
    }

    public int CompareTo(BaseObject other)
    {
        return order.CompareTo(other.order);
    }
}
