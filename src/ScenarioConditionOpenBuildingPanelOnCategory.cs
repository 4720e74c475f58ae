/*
 * Scenario condition that asks the buildings panel opener controller whether the panel for the
 * chosen category is currently open. The description text does not include the category.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Condition OpenBuildingPanelOnCategory", menuName = "Scenario/Condition/OpenBuildingPanelOnCategory")]
public class ScenarioConditionOpenBuildingPanelOnCategory : ScenarioCondition
{
    public ConstructionsManager.ConstructionCategory _category;

    public override string GetElementDescription()
    {
        return "Open building panel on category : ";
    }

    public override string GetProgress()
    {
        return string.Empty;
    }

    public override bool IsCompleted()
    {
        return GlobalDataContainer.It.buldingsPanelOpenerController.IsGivenBuildingsCategoryPanelOpened(_category);
    }
}
