/*
 * Scenario condition met when any active card in the construction selection panel shows the target
 * building. A ConstructionPanel passes when its construction matches the building or one of its
 * upgrades. A BaseConstructionPanel passes when its role equals the configured building's role.
 * Progress always reads 0/1.
 */
using UnityEngine;
using ZalvaTor.HellArchitect.UI;

[CreateAssetMenu(fileName = "Condition OpenBuildingCard", menuName = "Scenario/Condition/OpenBuildingCard")]
public class ScenarioConditionOpenBuildingCard : ScenarioCondition
{
    public BaseConstruction building;

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(false);
    }

    public override void Update()
    {
        base.Update();
    }

    public override string GetElementDescription()
    {
        // The name is appended with no separator, for example OpenBuildingCardX. NULL is shown
        // when no building is set.
        return "OpenBuildingCard" + (building == null ? "NULL" : building.constructionName);
    }

    public override bool IsCompleted()
    {
        foreach (BaseCardPanel cardPanel in GlobalDataContainer.It.selectionPanelsCtrl.constructionPanel.allPanels)
        {
            if (cardPanel.isActiveAndEnabled)
            {
                if (cardPanel is ConstructionPanel)
                {
                    ConstructionObject construction = ((ConstructionPanel)cardPanel).Construction;
                    if (BuildingMatches(construction))
                    {
                        return true;
                    }
                }

                // This test runs even after a failed ConstructionPanel test, so a panel of both
                // types can still pass on role alone.
                if(cardPanel is BaseConstructionPanel)
                {
                    BaseConstructionPanel baseConstruction = (BaseConstructionPanel)cardPanel;

                    // Matching by role lets any building that shares the configured role satisfy
                    // the condition, not only the configured building itself.
                    if (baseConstruction != null && baseConstruction.role.Equals(building.role))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    private bool BuildingMatches(ConstructionObject construction)
    {
        // A null construction fails here before MatchesThisOrUpgrades is called on its type with
        // the target building.
        return construction != null && construction.construct.MatchesThisOrUpgrades(building);
    }

    public override string GetProgress()
    {
        return "0/1";
    }
}
