/// <summary>
/// Listener IDs of GameActionsStatusListener for the actions the character card reports.
/// </summary>
public static class ActionTypes
{
    public const int SEE_SIM_DETAILS = 0;
    public const int SEE_SIM_SPECIFICS = 1;
}
