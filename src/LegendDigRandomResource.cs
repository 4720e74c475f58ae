/*
 * Legend modifier part that, when a cell not dug by the player is dug, may grant one resource
 * picked by a weighted roll over the configured items.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Legends/LegendsModifiers/LegendsModifiersParts/LegendDigRandomResource")]
public class LegendDigRandomResource : LegendModifierPart
{
    [Serializable]
    public class LegendDigRandomResourceItem 
    {
        public ResourceType type;
        public float chance;
        public int value;
    }
    [SerializeField] LegendDigRandomResourceItem[] items;

    public override void EffectOnDig(GroundCellHolder cell)
    {
        if (cell == null || cell.isDirtByPlayer)
            return;
        
        if (items == null)
            return;

        float roll = UnityEngine.Random.value; // 0f - 1f
        float count = 0f;

        // Chances accumulate: with chances 0.2 and 0.3, a roll of 0.35 misses the first item (0.2)
        // and lands on the second (0.5). A roll above the total grants nothing.
        for (var i = 0; i < items.Length; i++)
        {
            count += items[i].chance;
            if (roll <= count)
            {
                AddResourceItem(items[i]);
                break;
            }
        }
    }

    void AddResourceItem(LegendDigRandomResourceItem item)
    {
        GlobalDataContainer.It.resourcesControl.addResource(item.value, item.type);
    }
}
