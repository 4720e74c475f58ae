/// <summary>
/// Values that a construction's description stores as plain numbers.
/// </summary>
public static class BaseConstructionDescription
{
    /// <summary>
    /// Values of BuildingDesc.EcoType, matched against the ecology random event's type (1 or 2).
    /// </summary>
    public static class BuildingEcologyType
    {
        public const int NONE = 0;
    }
}
