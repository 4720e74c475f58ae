/// <summary>
/// Whether a light is being added or removed.
/// </summary>
public enum LightsStatus
{
    Add,
    Remove
}
