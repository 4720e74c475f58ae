/// <summary>
/// The five relational comparisons, from strictly less to strictly more.
/// </summary>
public enum ComparisonType
{
    less, lessOrEqual, equal, moreOrEqual, more
}
