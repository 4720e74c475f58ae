/*
 * Asset holding the maps that the sandbox loader picks from at random or by index.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/SandboxRandomMapsHolder")]
public class SandboxRandomMapsHolderSO : ScriptableObject
{
    [SerializeField]
    private List<MapDataInfo> sandboxRandomMaps = new List<MapDataInfo>();

    public List<MapDataInfo> SandboxRandomMaps => sandboxRandomMaps;
}
