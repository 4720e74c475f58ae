/*
 * Scenario condition met when any one of the listed grid locations is dug out on the current map.
 * An empty list never completes.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Condition Locations Digged", menuName = "Scenario/Condition/Condition Locations Digged")]
public class ScenarioConditionLocationDigged : ScenarioCondition
{
    public List<Vector2Int> Locations = new List<Vector2Int>();

    public override string GetElementDescription()
    {
        return string.Format("Checks if ANY of given locations is digged, if so, passes on");
    }

    public override string GetProgress()
    {
        return string.Empty;
    }

    public override bool IsCompleted()
    {
        // The loop returns on the first dug location, so later entries are not checked. Each
        // location's x and y go to the map's IsDiggedAt as given.
        foreach (Vector2Int location in Locations)
        {
            if (GlobalDataContainer.It.mapInfo.map.IsDiggedAt(location.x, location.y))
            {
                return true;
            }
        }

        return false;
    }
}
