using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An event asset: the raiser fills eventParams, then Raise hands them to every registered
/// GameEventListener and every internal listener. Assets outlive scenes, so MapController clears
/// the listeners when a map starts.
/// </summary>
public class GameEvent : ScriptableObject
{
    public EventParams eventParams = new EventParams();

    private List<GameEventListener> listeners = new List<GameEventListener>();
    private Action<EventParams> internalListeners;

    /// <summary>
    /// Walks the listeners backwards, so one that unregisters while handling the event does not
    /// make the loop skip another.
    /// </summary>
    public void Raise()
    {
        for (int i = listeners.Count - 1; i >= 0; i--)
        {
            listeners[i].onEventRaised(eventParams);
        }

        if (internalListeners != null)
        {
            internalListeners(eventParams);
        }
    }

    public void registerListener(GameEventListener listener)
    {
        listeners.Add(listener);
    }

    public void unregisterListener(GameEventListener listener)
    {
        listeners.Remove(listener);
    }

    public void addInternalListener(Action<EventParams> listener)
    {
        internalListeners += listener;
    }

    public void eraseInternalListener(Action<EventParams> listener)
    {
        internalListeners -= listener;
    }

    public void clearListeners()
    {
        listeners.Clear();
        internalListeners = null;
    }
}
