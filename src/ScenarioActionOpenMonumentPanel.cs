/*
 * Opens the construction info panel on the first monument the construction manager returns. It
 * sets the construction before showing the panel, so the panel opens on that monument. If the
 * panel, the manager or any monument is missing, nothing happens; the action completes at once.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "ActionOpenMonumentPanel", menuName = "Scenario/Action/OpenMonumentPanel")]
public class ScenarioActionOpenMonumentPanel : ScenarioAction
{
    public ConstructionObject[] monuments;

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);

        SelectedInfoPanel_Construction panel = GlobalDataContainer.It.selectionPanelsCtrl.constructionPanel;

        if (panel != null)
        {

            ConstructionsManager constrManager = GlobalDataContainer.It.constrMgr;

            if (constrManager != null)
            {
                var monumentList = constrManager.getConstructionByRole(BaseConstruction.BuildingRole.MONUMENT);

                if (monumentList != null && monumentList.Count > 0)
                {
                    panel.setCurrentConstruction(monumentList[0]);
                    panel.showPanel();
                }
            }
        }
    }

    public override bool IsCompleted()
    {
        return true;
    }

    public override string GetElementDescription()
    {
        return "Open monument panel";
    }
}
