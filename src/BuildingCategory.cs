/*
 * Asset describing one building category: localized name and description, an image, an enum tag
 * and an optional DLC pack that decides whether players see it.
 */
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(menuName ="HellAssets/Data/BuildingPanel/BuildingCategory")]
public class BuildingCategory : ScriptableObject
{
    [SerializeField] private ObjectLocalizedText categoryName;
    [SerializeField] private ObjectLocalizedText categoryDescription;
    [SerializeField] private Sprite categoryImage;
    public Sprite CategoryImage { get => categoryImage; }
    public ObjectLocalizedText CategoryName { get => categoryName; }
    public ObjectLocalizedText CategoryDescription { get => categoryDescription; }
    public enum Category
    {
        Standard,
        Lights,
        Bones,
        Funny,
        Plants,
        Graffiti,
        Other,
        Halloween,
        Abandoned
    }
    public Category Cat;
    [SerializeField]
    private DlcPack DLC;

    public bool canBeShowedForPlayer()
    {
        // A category with no DLC pack assigned is always shown; otherwise ownership of that pack
        // decides.
        bool ret = true;
        if (DLC)
        {
            ret = DLC.isOwnedByPlayer();
        }
        return ret;
    }


    internal string GetName()
    {
        return categoryName.getText();
    }

    internal string GetDescription()
    {
        return categoryDescription.getText();
    }
}
