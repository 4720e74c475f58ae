/*
 * Asset holding the list of category holders, looked up by construction category to get localized
 * names and descriptions.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Constructions/ConstructionsHolderCategories")]
public class ConstructionHolderCategories : ScriptableObject
{
    public List<ConstructionHolderCategory> categories = new List<ConstructionHolderCategory>();

    /// <summary>
    /// Get holder for construction category
    /// </summary>
    public ConstructionHolderCategory findCategory(ConstructionsManager.ConstructionCategory category)
    {
        // Returns the first matching entry, or null when none matches.
        return categories.Find(cat => cat.category == category);
    }
}
