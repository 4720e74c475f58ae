/*
 * An abstract asset type that exposes one readable and writable value of type T.
 */
using UnityEngine;

public abstract class Variable<T> : ScriptableObject
{
    public abstract T Value { get; set; }
}
