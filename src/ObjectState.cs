/// <summary>
/// Two-state flag telling whether an object is paused or working.
/// </summary>
public enum ObjectState
{
    PAUSED, WORKING
}
