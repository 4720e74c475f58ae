/// <summary>
/// End goals for hell progress: none, building targets, or resource collection targets.
/// </summary>
public enum HellProgressEndGoalType
{
    None,
    
    Build10Cafe,
    Build25Deco,
    BuildAllTortures,
    BuildMarket5,
    
    CollectSuffering,
    CollectMetal,
    CollectCoal,
    CollectGreenCristals,
    CollectBlueCristals
}
