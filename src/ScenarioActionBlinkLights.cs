/*
 * Turns light blinking on or off when entered. When turning on, the ranges for power, hold
 * duration, interval and lerp speed go to the lights manager together with which lights to affect.
 * Only then is blinking switched on, so the first blink already uses the new values. Turning off
 * skips the parameter call and only switches blinking off.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "Set Blinking To: ", menuName = "Scenario/Action/ Set Lights Blinking")]
public class ScenarioActionBlinkLights : ScenarioAction
{
    [Tooltip("Turn blinking on or off?")]
    [SerializeField] private bool _blinkLights = false;

    [Tooltip("What lights do we affect? Global light, other lights like torches and chandeliers, or ALL of them?")]
    [SerializeField] private LightTypes _affectedLights;

    /// <summary>
    /// Like the other Vector2 fields below, this holds a min and max pair that is passed straight
    /// to the lights manager.
    /// </summary>
    [Tooltip("To what power % do we blink witch each blink? Min and Max value")]
    public Vector2 _blinkPower;

    [Tooltip("How long is blinked light holding at low power? Seconds min max")]
    public Vector2 _blinkDuration;

    [Tooltip("How long we wait between every blink happening? Seconds min max")]
    public Vector2 _blinkInterval;

    [Tooltip("How fast do we blink in and out? Seconds min max. 0 is instant switch.")]
    public Vector2 _blinkLerpSpeed;

    public override string GetElementDescription()
    {
        // Vector2 values are formatted by their ToString, so each range shows as a pair in
        // parentheses.
        return string.Format("Turns lights blinking to {0}, \n with random power of each blink between {1}, \n random duration of {2}, \n " +
                             " random interval between each blink of {3} \n and lerping speed of {4}.", _blinkLights, _blinkPower, _blinkDuration, _blinkInterval, _blinkLerpSpeed) + " [<color=red>NOT</color> waiting for completition]";
    }

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);

        if (_blinkLights == true) // If turn on -> set params
        {
            GlobalDataContainer.It.LightsManager.SetBlinkingParams(_blinkPower, _blinkDuration, _blinkInterval, _blinkLerpSpeed, _affectedLights);
        }
        // Turn on or off
        GlobalDataContainer.It.LightsManager.BlinkLights(_blinkLights);
    }

    /// <summary>
    /// We don't wait
    /// </summary>
    /// <returns></returns>
    public override bool IsCompleted()
    {
        return true;
    }
}
