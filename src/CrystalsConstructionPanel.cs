/*
 * Panel for crystal-producing buildings. After the base update it shows either the locked or the
 * unlocked blue-crystals view, depending on resourcesControl.canDigBlueCrystals. It then fills the
 * green labels and both blue views with localized header and description texts.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class CrystalsConstructionPanel : BaseConstructionPanel
{
    public GameObject blueCrystalsLockedView;
    public GameObject blueCrystalsUnlockedView;

    public TextMeshProUGUI greenHeaderLabel;
    public TextMeshProUGUI greenDescLabel;
    public TextMeshProUGUI blueHeaderLabel;
    public TextMeshProUGUI blueDescLabel;
    public TextMeshProUGUI blueHeaderLabelLocked;
    public TextMeshProUGUI blueDescLabelLocked;

    protected virtual void Awake()
    {
        // Marks this panel as serving the CRYSTALS role; it is virtual so subclasses can set a
        // different role.
        _type = BaseConstruction.BuildingRole.CRYSTALS;
    }

    public override void updatePanel()
    {
        base.updatePanel();

        // Exactly one of the two blue views is active at any time.
        if (GlobalDataContainer.It.resourcesControl.canDigBlueCrystals)
        {
            blueCrystalsLockedView.SetActive(false);
            blueCrystalsUnlockedView.SetActive(true);
        }
        else
        {
            blueCrystalsLockedView.SetActive(true);
            blueCrystalsUnlockedView.SetActive(false);
        }

        greenHeaderLabel.text = GlobalDataContainer.It.localizationHandler.crystalsCard_greenCrystalsHeader.getText();
        greenDescLabel.text = GlobalDataContainer.It.localizationHandler.crystalsCard_greenCrystalsDesc.getText();
        blueHeaderLabel.text = GlobalDataContainer.It.localizationHandler.crystalsCard_blueCrystalsHeader.getText();
        blueDescLabel.text = GlobalDataContainer.It.localizationHandler.crystalsCard_blueCrystalsDesc.getText();
        // The locked view gets the same header and description as the unlocked view, so the text
        // does not change when the flag flips.
        blueHeaderLabelLocked.text = GlobalDataContainer.It.localizationHandler.crystalsCard_blueCrystalsHeader.getText();
        blueDescLabelLocked.text = GlobalDataContainer.It.localizationHandler.crystalsCard_blueCrystalsDesc.getText();
    }

    public override void SetParams(SpriteConstruction buildingData, ResourcesData resources, ConstructionObject obj = null)
    {        
        base.SetParams(buildingData, resources, obj);
    }
}
