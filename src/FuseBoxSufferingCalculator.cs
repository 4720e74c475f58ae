/*
 * Sums SUFFERING produced by constructions near a shared point into the params asset and sets the
 * charged flag once the total reaches SufferingToCharge, then disables itself. When the charge
 * event fires, it sets the parent construction to USED_BY and then to WORKING after a fixed delay.
 */
using UnityEngine;

public class FuseBoxSufferingCalculator : MonoBehaviour
{
    [SerializeField]
    private FuseBoxChargingParams _paramsSO;

    private void OnEnable()
    {
        ConstructionProduct.OnResourceManufactured += HandleSufferingGenerated;
        ScenarioConditionChargeUpFuse.OnFuseBoxCharged += ChangeFuseBoxStateToOn;

        // Only the charged flag is cleared here; CurrentSufferingGathered keeps whatever value the
        // asset already holds.
        _paramsSO.FuseChargedSO.Value = false;
        _paramsSO.HasFuseBoxInstance = true;
    }

    private void OnDestroy()
    {
        ScenarioConditionChargeUpFuse.OnFuseBoxCharged -= ChangeFuseBoxStateToOn;

        ConstructionProduct.OnResourceManufactured -= HandleSufferingGenerated;

        _paramsSO.HasFuseBoxInstance = false;
    }

    private void HandleSufferingGenerated(ResourceType resourceType, ConstructionObject construction, float value)
    {
        if (resourceType != ResourceType.SUFFERING)
            return;

        // Distance is measured from the construction's world position to Position, with z ignored
        // by the Vector2 conversion.
        if (Vector2.Distance(construction.transform.position, _paramsSO.Position) > _paramsSO.Distance)
            return;

        // The cast truncates each event separately, so 2.9 adds 2. For example, with 98 gathered
        // and a target of 100, a value of 2.9 brings the total to 100 and charges the fuse.
        _paramsSO.CurrentSufferingGathered += (int)value;

        if (_paramsSO.CurrentSufferingGathered >= _paramsSO.SufferingToCharge)
        {
            _paramsSO.FuseChargedSO.Value = true;
            enabled = false;
        }
    }

    void ChangeFuseBoxStateToOn()
    {
        GetComponentInParent<ConstructionLayerObject>().onChangeState(ConstructionObject.BuildingGameplayState.USED_BY);
        // Invoke finds the method by its string name, so renaming SwitchToWorkingState makes the
        // delayed call fail without a compile error. The 2.15-second delay separates the two state
        // changes.
        Invoke("SwitchToWorkingState", 2.15f);
    }
    void SwitchToWorkingState()
    {
        GetComponentInParent<ConstructionLayerObject>().onChangeState(ConstructionObject.BuildingGameplayState.WORKING);
    }
}
