/*
 * Fills a building-panel category label from a category asset, setting background sprite, icon and
 * header text, and keeps the last category it was given.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BuildingPanelBuildingCategoryLabel : MonoBehaviour
{
    [SerializeField]
    private Image backgroundImage;
    [SerializeField]
    private Image labelIcon;
    [SerializeField]
    private TextMeshProUGUI label;

    [SerializeField]
    private Image nextImage;


    public Image NextImage => nextImage;
    public void setData(SpriteConstruction constr) {
        
    }



    MyEnumBuildingPanelCategory asignedCategoryData;
    /// <summary>
    /// With second set, index 1 % Count picks the second background when two or more exist and the
    /// first when only one does; the list must not be empty.
    /// </summary>
    public void setData(MyEnumBuildingPanelCategory labelData, bool second = false)
    {
        if (second)
        {
            backgroundImage.sprite = labelData.BackgroundSprites[1% labelData.BackgroundSprites.Count];
        }
        else
        {
            backgroundImage.sprite = labelData.BackgroundSprites[0];
        }
        labelIcon.sprite = labelData.IconSprite;
        label.text = labelData.GetHeader();

        this.asignedCategoryData = labelData;
    }
}
