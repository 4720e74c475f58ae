/// <summary>
/// Names the kinds of character need, one value per need.
/// </summary>
public enum CharacterNeedType
{
    EVACUATION, HUNGER, THIRST, TIREDNESS
}
