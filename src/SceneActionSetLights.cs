/*
 * On entry, forwards its light settings to the lights manager in a single call and completes at
 * once. The settings are power percentage, initial delay, lerp time, duration and light type. The
 * editor text describes the same settings.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Set Lights To: ", menuName = "Scenario/Action/ Set Lights")]
public class SceneActionSetLights : ScenarioAction
{
    [Tooltip("Power of lights in %. 100% is base, normal power. Use powers above 100% carefully")]
    [Range(0.0f, 200.0f)]
    [SerializeField] private float _lightsPowerPercentage = 100;

    [Header("One Time Lights params")]
    [Tooltip("Delay in seconds before switching light")]
    [SerializeField] private float _initialDelay = 0;

    [Tooltip("How long we lerp the lights in seconds. 0 is instant snap.")]
    [SerializeField] private float _lerpTime = 0;

    [Tooltip("If not zero, we will return lights to normal after this wait")]
    [SerializeField] private float _duration = 0;

    [Tooltip("What lights do we affect? Global light, other lights like torches and chandeliers, or ALL of them?")]
    [SerializeField] private LightTypes _lightType;

    public override string GetElementDescription()
    {
        // The inner Formats fill in the numbers, so 50 and 2 give "Turns lights to 50% of power,
        // over 2 seconds." The outer Format gets a null argument and returns the joined text
        // unchanged.
        string tempString = string.Format(string.Format("Turns lights to {0}% of power, over {1} seconds. \n", _lightsPowerPercentage, _lerpTime)
            + string.Format(" Waits {0} seconds before doing so.", _initialDelay), (object)null);

        // Only exactly 0 selects the permanent wording. Any other duration is shown as a return
        // time.
        if(_duration==0.0f)
        {
            tempString += " \n Light will remain this until other event changes them.";
        }
        else
        {
            tempString += string.Format(" \n Light will return to normal after {0}.", _duration);
        }

        tempString += " [<color=red>NOT</color> waiting for completition]";

        return tempString;
    }
    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);
        // The arguments run in a different order from the fields: lerp time, percentage, duration,
        // light type, then delay.
        GlobalDataContainer.It.LightsManager.SetLightsTo(_lerpTime, _lightsPowerPercentage, _duration, _lightType, _initialDelay);
    }

    public override bool IsCompleted()
    {
        return true;
    }
}
