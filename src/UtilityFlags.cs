/// <summary>
/// Shared UI state flags.
/// </summary>
public class UtilityFlags
{
    public bool IsPopulationTabOpen; 
}
