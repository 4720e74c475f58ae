/*
 * Serializable settings for one resource type: work needed to dig it, its value for small, medium
 * and big deposits, minimum spawn distance from the game start, group size bounds and distance
 * bounds between groups.
 */
using UnityEngine;

[System.Serializable]
public class ResourceDataGS : DataAbstract
{
    [SerializeField]
    public string name;
    [SerializeField]
    public int workPointsToDig;
    [SerializeField]
    public int valueForSmall;
    [SerializeField]
    public int valueForMedium;
    [SerializeField]
    public int valueForBig;
    [SerializeField]
    public int minDistanceSpawnFromGameStart;
    [SerializeField]
    public int minResoureInSpawnedGroup;
    [SerializeField]
    public int maxResourceInSpawnedGroup;
    [SerializeField]
    public int minDistanceBetweenGroup;
    [SerializeField]
    public int maxDistanceBetweenGroup;
}
