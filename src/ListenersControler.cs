/*
 * Keeps a serialized list of listeners of type T, re-sorted on each add, and runs a delegate on
 * each in list order.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ListenersControler<T>
{
    public delegate void onEachListener(T obj);

    [SerializeField]
    public List<T> listeners = new List<T>();

    public virtual void onEach(onEachListener exec)
    {
        // Adding or removing listeners inside exec changes the list during foreach, which throws.
        foreach (T obj in listeners)
        {
            exec(obj);
        }
    }

    public virtual void addListener(T obj)
    {
        listeners.Add(obj);
        // Sort uses T's default comparer, so T must be comparable or Sort throws.
        listeners.Sort();
    }

    public virtual void removeListener(T obj)
    {
        listeners.Remove(obj);
    }

    public virtual void clear()
    {
        listeners.Clear();
    }
}
