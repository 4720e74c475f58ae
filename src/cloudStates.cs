/// <summary>
/// CloudsControl's cloudState values; hideCloud resets the state to 0, OFF.
/// </summary>
public enum cloudStates
{
    OFF,
    SHOWING,
    SHORTENED_SHOW,
    WAIT_FOR_SHOW_NEXT,
    SHOWING_NO_DELAY
}
