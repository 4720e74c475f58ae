/*
 * Character parameters for a legend, adding a wall sprite, modifiers, outfit and costs, plus
 * helpers that read the modifier array.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(menuName = "HellAssets/Data/Characters/LegendParameters")]
public class LegendParameters : CharacterParameters
{
    [SerializeField] Sprite wallOfLegendsSprite;
    public Sprite WallOfLegendsSprite => wallOfLegendsSprite;

    public LegendModifier[] legendModifiers;
    public OutfitSet outfitSet;
    public int costEssence = 50;
    public int costCrystals = 10;
    public ResourcesValues cost = new ResourcesValues();
	public bool scenarioBlocked = false;

    /// <summary>
    /// Returns the largest auraRange among the modifiers. The result starts at 0, so an empty
    /// array, or ranges all at or below 0, give 0.
    /// </summary>
    public float MaxAura()
    {
        if (legendModifiers == null || legendModifiers.Length == 0) return 0f;

        var result = 0f;
        for (var i = 0; i < legendModifiers.Length; i++)
        {
            if(legendModifiers[i].auraRange > result)
                result = legendModifiers[i].auraRange;
        }

        return result;
    }

    /// <summary>
    /// Returns the first modifier whose onlySelf is false, or null when there is none or the array
    /// is missing or empty.
    /// </summary>
    public LegendModifier GetAuraModifier()
    {
        if (legendModifiers == null || legendModifiers.Length == 0) return null;

        for (var i = 0; i < legendModifiers.Length; i++)
        {
            if (legendModifiers[i].onlySelf == false)
                return legendModifiers[i];
        }

        return null;
    }
    
    /// <summary>
    /// The loop returns on its first pass, so this yields element 0, or null for an empty array.
    /// </summary>
    public LegendModifier GetAuraModifierAbsolute()
    {
        for (var i = 0; i < legendModifiers.Length; i++)
        {
            return legendModifiers[i];
        }

        return null;
    }
}
