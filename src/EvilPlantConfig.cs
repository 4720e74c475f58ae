/*
 * Scenario settings for evil plants: the start spawn point, radius and count, plus the chance and
 * step range for growing and for wilting. It only holds data.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Scenario/EvilPlantConfig")]
public class EvilPlantConfig : ScriptableObject
{
    [Header("Start spawn")]
    public int StartSpawnX;
    public int StartSpawnY;
    public int StartSpawnRange;
    public int StartSpawnAmount;
    [Header("GrowUp")]
    public float GrowUpChance;
    public float GrowUpStepMin;
    public float GrowUpStepMax;
    [Header("Wilt")]
    public float WiltChance;
    public float WiltStepMin;
    public float WiltStepMax;
}
