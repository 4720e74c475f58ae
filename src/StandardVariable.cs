/*
 * Backs Value with a serialized field that the Inspector can edit.
 */
using UnityEngine;

public class StandardVariable<T> : Variable<T> {

    [SerializeField] private T value;
    public override T Value {
        get => value;
        set { this.value = value; }
    }
}
