/*
 * Asset describing one visual layer of a construction: sort order, offset, optional prefab and
 * extra object, and per-state settings that ConstructionLayerObject reads.
 */
using System;
using UnityEngine;

[Serializable]
[CreateAssetMenu(menuName = "HellAssets/Data/Constructions/ConstructionLayerData")]
public class ConstructionLayerData : ScriptableObject
{
    public string LayerName = "ConstrLayer";
    public int renderLayer;
    public Vector3 localPositionOffset;
    public Vector3 localScale = Vector3.one;
	public GameObject prefabToUse;
	public GameObject additionalObject;
    public bool usePrefabAsAnim;
    [Header("States")]
    public ConstructionLayerState[] states;
}
