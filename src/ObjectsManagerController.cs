/*
 * Passes Unity lifecycle callbacks on to a list of ObjectsManager instances: init on Start,
 * per-frame and fixed updates in list order, state changes, and teardown that also clears each
 * manager's listeners. isPaused is true for any game state other than PLAY.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectsManagerController : MonoBehaviour
{
    public List<ObjectsManager> managers = new List<ObjectsManager>();
    public bool isPaused = false;

    protected virtual void Start()
    {
        onInit();
    }

    protected virtual void OnDestroy()
    {
        foreach (ObjectsManager manager in managers)
        {
            manager.onDestroy();
            manager.listeners.clear();
        }
    }

    protected virtual void Update()
    {
        // Count is re-read each pass, so a manager added during an update is also updated that
        // frame.
        for (int i = 0; i < managers.Count; ++i)
        {
            managers[i].onUpdate();
        }
    }

    public virtual void onInit()
    {
        foreach (ObjectsManager manager in managers)
        {
            manager.onInit();
        }
    }

    protected virtual void FixedUpdate()
    {
        for (int i = 0; i < managers.Count; ++i)
        {
            managers[i].onFixedUpdate();
        }
    }

    public virtual void onChangeState(GameSystem.GameState newState)
    {
        if (newState == GameSystem.GameState.PLAY)
        {
            isPaused = false;
        }
        else
        {
            isPaused = true;
        }

        foreach (ObjectsManager manager in managers)
        {
            manager.onChangeState(newState);
        }
    }
}
