/// <summary>
/// Pairs a resource type with a flag saying whether it is available.
/// </summary>
public struct AvailableResource
{
    public bool IsAvailable;
    public ResourceType Type;
}
