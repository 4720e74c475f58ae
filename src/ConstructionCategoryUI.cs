using System.Collections.Generic;

/// <summary>
/// The bar of building-category buttons: lights the chosen category's button and hides the
/// buttons of categories with nothing the player can build.
/// </summary>
public class ConstructionCategoryUI : BaseComponentCacheBehaviour
{
    public ConstructionsHolder constructionsBlueprints;
    public List<ConstructionCategoryLabel> categoryLabels = new List<ConstructionCategoryLabel>();

    public void showPanel()
    {
        SetActive(true);
    }

    public void hidePanel()
    {
        SetActive(false);
    }

    /// <summary>
    /// Only the button of the given category is on; NONE turns all of them off.
    /// </summary>
    public void setState(ConstructionsManager.ConstructionCategory category)
    {
        foreach (ConstructionCategoryLabel label in categoryLabels)
        {
            if (label.LabeledCat == category)
            {
                label.BuildingCategoryBuild.setOnSprite();
            }
            else
            {
                label.BuildingCategoryBuild.setOffSprite();
            }
        }
    }

    /// <summary>
    /// A category counts as empty when no construction in it is left after the add-on filter.
    /// </summary>
    public void autoHideButtonsWithNoConstructions()
    {
        foreach (ConstructionCategoryLabel label in categoryLabels)
        {
            ConstructionsHolder.BuildingsGroup group = null;
            var levelGroups = constructionsBlueprints.getBuildingsForCategory(label.LabeledCat, ref group);
            bool hasConstructions = constructionsBlueprints.getLevelGroupsWithOwnedDlc(levelGroups).Count > 0;
            label.gameObject.SetActive(hasConstructions);
        }
    }
}
