using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One group of BaseObjects that ObjectsManagerController drives. The objects are kept sorted by
/// their order; onInit inits them in that order, and objects that join later are inited at the
/// start of the next pass. An asset, so that scene objects and prefabs can name it; it outlives the
/// scene, which is why the controller clears its listeners when it is destroyed.
/// </summary>
public class ObjectsManager : ScriptableObject
{
    public ListenersControler<BaseObject> listeners = new ListenersControler<BaseObject>();

    private bool inited;

    /// <summary>
    /// Any state other than PLAY counts as paused, as in ObjectsManagerController.
    /// </summary>
    private bool paused;

    private List<BaseObject> joined = new List<BaseObject>();

    public void addObject(BaseObject obj)
    {
        listeners.addListener(obj);
        if (inited)
        {
            joined.Add(obj);
        }
    }

    public void removeObject(BaseObject obj)
    {
        listeners.removeListener(obj);
        joined.Remove(obj);
    }

    /// <summary>
    /// Each pass walks a copy of the list, because objects spawned or destroyed by the calls join
    /// or leave it meanwhile.
    /// </summary>
    public void onInit()
    {
        inited = true;
        foreach (BaseObject obj in listeners.listeners.ToArray())
        {
            obj.init();
        }
    }

    /// <summary>
    /// Game time stops while paused: onUpdate still runs, with a delta of 0.
    /// </summary>
    public void onUpdate()
    {
        initJoined();
        float delta = paused ? 0f : Time.deltaTime;
        foreach (BaseObject obj in listeners.listeners.ToArray())
        {
            obj.onUpdate(delta);
        }
    }

    /// <summary>
    /// No fixed step runs while paused; Unity's own FixedUpdate still does.
    /// </summary>
    public void onFixedUpdate()
    {
        if (paused)
        {
            return;
        }

        initJoined();
        float fixedDelta = Time.fixedDeltaTime;
        foreach (BaseObject obj in listeners.listeners.ToArray())
        {
            obj.onFixedUpdate(fixedDelta);
        }
    }

    public void onChangeState(GameSystem.GameState newState)
    {
        paused = newState != GameSystem.GameState.PLAY;
        foreach (BaseObject obj in listeners.listeners.ToArray())
        {
            obj.onChangeState(newState);
        }
    }

    /// <summary>
    /// Forgets the scene's run, so the next scene's objects are inited by its own onInit.
    /// </summary>
    public void onDestroy()
    {
        inited = false;
        paused = false;
        joined.Clear();
    }

    private void initJoined()
    {
        if (joined.Count == 0)
        {
            return;
        }

        List<BaseObject> toInit = joined;
        joined = new List<BaseObject>();
        toInit.Sort();
        foreach (BaseObject obj in toInit)
        {
            obj.init();
        }
    }
}
