/*
 * Scenario condition met when any construction whose type ID equals the building's ID is in the
 * chosen production state. Upgrades with a different ID do not count, and progress always reads
 * 0/1.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Condition ProductionInState", menuName = "Scenario/Condition/ProductionInState")]
public class ScenarioConditionProductionInState : ScenarioCondition
{
    public BaseConstruction building;
    public ConstructionObject.BuildingProductionState state;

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
        // The building name and the state's enum name follow the prefix. A null building prints
        // NULL in the name's place.
        return "ProductionInState " + (building==null ? " NULL " : building.constructionName + " ") + state.ToString();
    }

    public override bool IsCompleted()
    {
        // A missing container, manager or construction list gives false instead of an exception.
        if (GlobalDataContainer.It == null)
            return false;

        if (GlobalDataContainer.It.constrMgr == null)
            return false;

        if (GlobalDataContainer.It.constrMgr.constructions == null)
            return false;

        foreach (ConstructionObject obj in GlobalDataContainer.It.constrMgr.constructions)
        {

            // Matching is by constructionID, so every placed instance of that building type is
            // examined, and one instance in the state is enough.
            if (obj.construct != null && obj.construct.constructionID == building.constructionID)
            {
                if (obj.ProductionState.Equals(state))
                    return true;
            }
        }
        return false;
    }

    public override string GetProgress()
    {
        return "0/1";
    }
}
