/*
 * Card deck effect that keeps only the base tint and trait behaviour and offers a weighted random
 * resource pick from its Items table.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Artifact/CardsDeck_ArtifactEffect")]
public class CardsDeck_ArtifactEffect : ArtifactEffect
{
    [SerializeField] private EffectValues[] Items;
    public override Type EffectType => Type.CardsDeck;

    public override void StartEffect(Artifact artifact)
    {
        base.StartEffect(artifact);
    }

    public override void UpdateEffect(Artifact artifact, float dt)
    {
    }

    public override void EndEffect(Artifact artifact)
    {
        base.EndEffect(artifact);
    }

    /// <summary>
    /// Adds each Chance to a running total and picks the first item whose total exceeds a roll
    /// between 0 and 1. For example, chances 0.5 and 0.3 with a roll of 0.6 pick the second item.
    /// If the chances sum to no more than the roll, it returns NONE and 0. The amount uses the
    /// integer Random.Range, so ValueMax itself is never returned.
    /// </summary>
    public void GetRandomTreasure(out ResourceType resource, out int value)
    {
        resource = ResourceType.NONE;
        value = 0;
        float rnd = UnityEngine.Random.Range(0f, 1f);
        float compare = 0;
        for (int i = 0; i < Items.Length; i++)
        {
            compare += Items[i].Chance;
            if (rnd < compare)
            {
                resource = Items[i].Resource;
                value = UnityEngine.Random.Range(Items[i].ValueMin, Items[i].ValueMax);
                return;
            }
        }
    }

    [System.Serializable]
    public class EffectValues
    {
        public ResourceType Resource;
        public int ValueMin;
        public int ValueMax;
        public float Chance;
    }
}
