/*
 * On entry, finds the scene's water level controller and sets its rising speed to a configured
 * float. It does nothing if no such controller exists.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "Action Set Water flow speed", menuName = "Scenario/Action/Set Water flow speed")]
public class ScenarioActionSetWaterFlowSpeed : ScenarioAction
{
    public float _FlowSpeed = 1;
    public override string GetElementDescription()
    {
        return string.Format(string.Format("Will set water flowing speed to {0}. Negative numbers mean that water level is dropping.",_FlowSpeed));
    }

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);
        // FindObjectOfType returns a single match, so if several controllers exist only one is
        // changed.
        var instance = GameObject.FindObjectOfType<WaterLevelController>();
        if (instance)
        {
            instance.SetWaterRisingSpeed(_FlowSpeed);
        }
    }

    public override bool IsCompleted()
    {
        return true;
    }
}
