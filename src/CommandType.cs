/// <summary>
/// Serializable command kinds; NONE is fixed at -1, so DEFAULT starts at 0.
/// </summary>
[System.Serializable]
public enum CommandType
{
    NONE = -1, DEFAULT, WALK, DIG, BUILD, DESTROY, USE, DECONSTRUCT, WALK_TO_CENTER, WALK_TO_CONSTRUCT
}
