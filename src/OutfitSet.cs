/*
 * Asset holding the outfit elements for a legend, plus two inspector flags on whether the upper
 * and lower clothing are censored.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Legends/LegendOutfit/LegendOutfitSet")]
public class OutfitSet : ScriptableObject
{
    public List<OutfitSetElement> SetElements = new List<OutfitSetElement>();

    [Tooltip("Pole oznaczające, czy górny set ubranań jest już zacenzurowany przez outfit")]
    public bool upCensored;

    [Tooltip("Pole oznaczające, czy dolny set ubranań jest już zacenzurowany przez outfit")]
    public bool bottomCensored;

    /// <summary>
    /// Linear search that returns the first element at the given position, or null;
    /// LegendOutfitController.Show uses the null to skip slots.
    /// </summary>
    public OutfitSetElement findElementOfType(LegendOutfitController.OutfitPosition type)
    {
        foreach(var elem in SetElements)
        {
            if (elem.Position == type) return elem;
        }
        return null;
    }
}
