/// <summary>
/// Selects a sign, POSITIVE or NEGATIVE, with nothing in between.
/// </summary>
public enum PositNegat
{
    POSITIVE, NEGATIVE
}
