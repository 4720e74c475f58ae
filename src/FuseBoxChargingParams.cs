/*
 * Shared asset holding fuse-box charging state: flag variables, prefabs, a charge centre and
 * radius, and a suffering counter that FuseBoxSufferingCalculator fills.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Fuse Box Charging Params", menuName = "Scenario/Fuse Box Charging Params")]
public class FuseBoxChargingParams : ScriptableObject
{
    public BoolVariable FuseDiggedOutSO;
    public BoolVariable FuseChargedSO;
    public GameObject FuseBoxSpritePreviewPrefab;
    public DiggableFuseBoxHandler DiggableFuseBoxHandlerPrefab;
    public SpriteConstruction FuseBoxConstructionBuilding;
    /// <summary>
    /// Maximum distance from Position within which a construction's manufactured suffering is
    /// counted.
    /// </summary>
    public float Distance;
    /// <summary>
    /// Accumulates across events as whole numbers and is never reset by the calculator.
    /// </summary>
    public int CurrentSufferingGathered;
    public int SufferingToCharge = 100;
    public Vector2 Position = Vector2.zero;

    public bool HasHandlerInstance;
    /// <summary>
    /// Set true in the calculator's OnEnable and false in its OnDestroy.
    /// </summary>
    public bool HasFuseBoxInstance;
}
