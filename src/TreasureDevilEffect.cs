/*
 * Treasure devil effect whose start and end hooks are empty. Other code asks IsInRange about a dig
 * position and GetRandomTreasure for a reward.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Devils/DevilsEffects/TreasureDevilEffect")]
public class TreasureDevilEffect : DevilEffect
{
    [SerializeField] int Range;
    [SerializeField] TreasureDevilEffectItem[] Items;

    public override Type EffectType => Type.Treasure;

    protected override float OverlayRange => Range;
    public override bool FullRange => false;

    public override void StartEffect(DevilObject devil)
    {

    }

    public override void EndEffect(DevilObject devil)
    {

    }

    /// <summary>
    /// Inclusive distance test between the devil and the dig position.
    /// </summary>
    public bool IsInRange(Vector2 devilPos, Vector2 digPos)
    {
        return Vector2.Distance(devilPos, digPos) <= Range;
    }

    /// <summary>
    /// Adds each Chance to a running total and picks the first item whose total exceeds one roll in
    /// 0..1. With chances 0.2 and 0.5, rolls below 0.2 pick the first item, rolls from 0.2 to 0.7
    /// the second, and any other roll leaves NONE with value 0.
    /// </summary>
    public void GetRandomTreasure(out ResourceType resource, out int value)
    {
        resource = ResourceType.NONE;
        value = 0;
        float random = Random.Range(0f, 1f);

        float currChance = 0;
        for (int i = 0; i < Items.Length; i++)
        {
            currChance += Items[i].Chance;
            if (random < currChance)
            {
                resource = Items[i].Resource;
                // Unity's integer Random.Range excludes the maximum, so the value runs from
                // ValueMin to ValueMax minus 1.
                value = Random.Range(Items[i].ValueMin, Items[i].ValueMax);
                return;
            }
        }
    }

    [System.Serializable]
    public class TreasureDevilEffectItem
    {
        public ResourceType Resource;
        public int ValueMin;
        public int ValueMax;
        public float Chance;
    }
}
