/*
 * Shared asset holding water height and flooded flag, defaulting -1/false.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "WaterLevelSO", menuName = "WaterLevelSO")]
public class WaterLevelSO : ScriptableObject
{
    public float WaterLevel = -1;
    public bool IsFlooded = false;
}
