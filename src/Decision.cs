/*
 * ScriptableObject base for decisions that evaluate a StateController to bool.
 */
using UnityEngine;

public abstract class Decision : ScriptableObject
{
    public abstract bool decide(StateController controller);
}
