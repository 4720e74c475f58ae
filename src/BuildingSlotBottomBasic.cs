/*
 * Fills the basic bottom part of a building slot with the construction's localized category name
 * and its building-type icon, both taken from the construction's description.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildingSlotBottomBasic : BuildingSlotSwappableElement
{
    [SerializeField]
    private TMPro.TextMeshProUGUI typeText;

    [SerializeField]
    private Image effectImage;

    public override void setData(BaseConstruction construction)
    {
        var cat = construction.desc.constructionType;
            
       string category = GlobalDataContainer.It.localizationHandler.getBuildingCategoryLocalizedFromString(cat);
        typeText.text = category;
        effectImage.sprite = construction.desc.iconBuildingPanel_BuildingType;


    }

}
