/// <summary>
/// The kinds of floating text TextElementsManager makes; it indexes its prefabs by the value.
/// </summary>
public enum TextType
{
    Text3D
}
