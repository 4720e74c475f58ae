/// <summary>
/// Selects which lights are meant: all, the global light, or the others.
/// </summary>
public enum LightTypes
{
    Every,
    Global,
    OtherLights
}
