/*
 * Scenario condition that passes when an artifacts building exists and at least one artifact from
 * the artifact data set is neither owned nor already in the market's special offer. The building
 * list, ownership and offers are all read live on each call.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Condition CanRandomArtifact", menuName = "Scenario/Condition/CanRandomArtifact")]
public class ScenarioConditionCanRandomArtifact : ScenarioCondition
{

    public override void OnEnter(bool fromSave)
    {
        base.OnEnter(false);
    }

    public override bool IsCompleted()
    {
        var cons = GlobalDataContainer.It.constrMgr.getConstructionByRole(BaseConstruction.BuildingRole.ARTIFACTS);
        // Without any artifacts building, the artifact list is not examined at all.
        if(cons == null || cons.Count == 0)
        {
            return false;
        }

        var artifacts = GlobalDataContainer.It.ArtifactsController.DataSO.GetArtifacts();
        List<ArtifactData> availableArtifacts = new List<ArtifactData>();
        var artifactsController = GlobalDataContainer.It.ArtifactsController;
        var market = GlobalDataContainer.It.marketController;

        for (int i = 0; i < artifacts.Length; i++)
        {
            // An artifact qualifies only if it is neither owned nor on special offer; either one
            // excludes it.
            if (!artifactsController.HasArtifact(artifacts[i].ID) &&
                !market.IsArtifactInSpecialOffer(artifacts[i]))
            {
                availableArtifacts.Add(artifacts[i]);
            }
        }

        if (availableArtifacts.Count > 0)
        {
            return true;
        }

        return false;
    }

    public override string GetElementDescription()
    {
        return string.Empty;
    }

    public override string GetProgress()
    {
        return string.Empty;
    }
}
