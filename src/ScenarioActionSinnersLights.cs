/*
 * On entry, adds lights to every sinner or removes them through the sim lights manager, depending
 * on a serialized status. It completes immediately.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Add/Remove Sinners Lights ", menuName = "Scenario/Action/Sinners Lights")]
public class ScenarioActionSinnersLights : ScenarioAction
{
    [SerializeField]
    private LightsStatus _lightsStatus;

    public override string GetElementDescription()
    {
        // The inner Format inserts the status name, so Add gives "Adds light from every
        // sinner...". The outer Format gets a null argument and has no placeholders left, so the
        // text passes through unchanged.
        return string.Format(string.Format("{0}s light from every sinner on our map. \n Effect will last until changed by",_lightsStatus)
            + "opposite event.", (object)null) + " [<color=red>NOT</color> waiting for completition]";
    }
    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);
        
        switch (_lightsStatus)
        {
            case LightsStatus.Add:
                GlobalDataContainer.It.SimLightsManager.AddLightsToSims();
                break;
            // Any status other than Add removes the lights.
            default:
                GlobalDataContainer.It.SimLightsManager.RemoveLightsFromSims();
                break;
        }
    }

    public override bool IsCompleted()
    {
        return true;
    }
}
