/*
 * Pairs a construction category with the ButtonState on the same object and exposes both
 * read-only.
 */
using UnityEngine;

public class ConstructionCategoryLabel : MonoBehaviour
{
    [SerializeField]
    private ButtonState buildingCategoryBuild;

    [SerializeField]
    private ConstructionsManager.ConstructionCategory labeledCat;

    public ConstructionsManager.ConstructionCategory LabeledCat => labeledCat;
    public ButtonState BuildingCategoryBuild => buildingCategoryBuild;
    /// <summary>
    /// Replaces the serialized reference with the component found on this object, or null if there
    /// is none.
    /// </summary>
    void Awake()
    {
        buildingCategoryBuild = GetComponent<ButtonState>();
    }
}
