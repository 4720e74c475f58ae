/// <summary>
/// Feature switches for inverting input, disabling some actions, and enabling a needs multiplier.
/// </summary>
public enum FeatureFlag
{
    // Input
    InvertInput,

    // UseController
    DisableUseArtifacts,
    DisableUseDevils,

    // LimboController
    DisableBuyFromLimbo,
    
    // Character 
    DisableSpawnLegends,

    UseScenarioActionNeedsMultiplier
}
