using UnityEngine;

/// <summary>
/// A state of a character's AI, shared as an asset. Its StateController runs startActions when it
/// enters the state, actions every fixed update, transitions after them and endActions when it
/// leaves. forcedExitTransitions are checked too while a forced exit is active.
/// </summary>
[CreateAssetMenu(menuName = "HellAssets/AI/State")]
public class State : ScriptableObject
{
    public enum StateType
    {
        NONE,
        BUILDING,
        DECONSTRUCTING,
        DESTROING,
        USING_CONSTRUCT
    }

    public StateType stateType;

    /// <summary>
    /// The kind of command this state carries out.
    /// </summary>
    public CommandType cmdType;

    public bool isColliderActiveInThisState = true;
    public bool canCharacterBeSelectedInThisState = true;

    public BaseAction[] startActions;
    public BaseAction[] actions;
    public BaseAction[] endActions;

    public Transition[] transitions;
    public Transition[] forcedExitTransitions;
}
