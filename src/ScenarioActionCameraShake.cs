/*
 * Shakes the camera for a set duration. When waitForCompletion is on, it holds the scenario until
 * that much game time has passed; otherwise it completes at once.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "Action Camera Shake", menuName = "Scenario/Action/Camera Shake")]
public class ScenarioActionCameraShake : ScenarioAction
{
    public float duration;
    public bool waitForCompletion;
    public bool shakeOnPause = true;

    private float _endTime;

    public override string GetElementDescription()
    {
        string description = string.Format("Shake camera for {0:0.0} seconds", duration);

        if (waitForCompletion)
            description += " [Waitng for completition]";
        else
            description += " [<color=red>NOT</color> waiting for completition]";

        return description;
    }

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);
        if (waitForCompletion)
        {
            // Example: a duration of 2 entered at Time.time 10 gives an end time of 12. Time.time
            // follows the time scale, so the wait does not advance while the scale is 0.
            _endTime = Time.time + duration;
        }
        GlobalDataContainer.It.camsMgr.cameraShake.Shake(duration, shakeOnPause);
    }

    public override bool IsCompleted()
    {
        return !waitForCompletion || Time.time >= _endTime;
    }
}
