/*
 * Pairs an effect type with a value per second as an editor asset.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/ConstructionResourcesControl/EffectOnCharAction")]
public class EffectOnCharAction : ScriptableObject
{
    public EffectOnCharType type;
    public float valuePerSec;
}
