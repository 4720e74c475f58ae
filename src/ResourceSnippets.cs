/// <summary>
/// Serializable pairing of a resource type with a text snippet for it.
/// </summary>
[System.Serializable]
public struct ResourceSnippets
{
    public ResourceType Type;
    public string Snippet;
}
