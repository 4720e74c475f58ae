/*
 * Settings asset read by CloudsControl: a sprite, trigger threshold and show time for each cloud,
 * plus the timing gaps, placement, scale and sorting order of the cloud renderer.
 */
using UnityEngine;

[CreateAssetMenu(menuName = ("HellAssets/Data/Characters/InfoCloudSetting"))]
public class InfoCloudsSetting : ScriptableObject
{
    [Header("Evacuation settings")]
    public Sprite evacuationCloud;
    /// <summary>
    /// Needs trigger when their value is strictly above these thresholds.
    /// </summary>
    public float evacuationHigherToShow;
    [Header("Hunger Settings")]
    public Sprite hungerCloud;
    public float hungerHigherToShow;
    [Header("Thirst Settings")]
    public Sprite thirstCloud;
    public float thirstHigherToShow;
    [Header("Tiredness Settings")]
    public Sprite tirednessCloud;
    public float tirednessHigherToShow;
    [Header("Noway Settings")]
    public Sprite nowayCloud;
    public float nowayHigherToShow;
    [Header("Limbo Settings")]
    public Sprite limboCloud;
    /// <summary>
    /// Limbo works the other way round from the needs: it triggers when sanity is strictly below
    /// this value.
    /// </summary>
    public float limboHigherToShow;

    [Header("General")]
    [Tooltip("In seconds")] public float reshowTheSameDelay = 50000f;
    [Tooltip("In seconds")] public float showNextDelay = 10000f;
    [Tooltip("In seconds")] public float delayAtIdleChange = 3f;
    public Vector3 cloudScale = Vector3.one;
    public Vector3 localOffset = Vector3.zero;
    public int renderOrder = 1500;
    [Tooltip("In seconds")] public float showTimeEvacuation = 3000f;
    [Tooltip("In seconds")] public float showTimeHunger = 3000f;
    [Tooltip("In seconds")] public float showTimeThirst = 3000f;
    [Tooltip("In seconds")] public float showTimeTiredness = 3000f;
    [Tooltip("In seconds")] public float showTimeNoway = 3000f;
    [Tooltip("In seconds")] public float showTimeLimbo = 3000f;
}
