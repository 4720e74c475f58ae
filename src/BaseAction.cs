/*
 * ScriptableObject base for actions run on a StateController, returning bool.
 */
using UnityEngine;

public abstract class BaseAction : ScriptableObject
{
    public abstract bool act(StateController stateController);
}
