/*
 * Scenario condition that passes when at least _amountNeeded finished constructions of one
 * building type stand closer than _distance to a fixed map point. Each check fetches that type's
 * constructions from the construction manager, keeps only the finished ones within range and
 * counts them. Any exception during the scan makes the check fail instead of propagating.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Condition Build Near Location", menuName = "Scenario/Condition/Build Near Location")]
public class ScenarioConditionBuildNearbyLocation : ScenarioCondition
{
    [Tooltip("How many buildings we need in range?")]
    [SerializeField] int _amountNeeded = 2;
    public BuildingType.Type _type = BuildingType.Type.TORTURE;
    [Tooltip("Distance in meters from location to reach that we consider in range")]
    [SerializeField] float _distance = 1f;
    [Tooltip("Location on map that we reference with given distance")]
    public Vector2 _locationToBuild = Vector2.zero;

    public override string GetElementDescription()
    {
        return string.Format("Detects if {0} buildings,\nof type {1} are constructed within {2} units,\nfrom location {3}.", _amountNeeded, _type, _distance, _locationToBuild);
    }

    public override string GetProgress()
    {
        return string.Empty;
    }

    public override bool IsCompleted()
    {
        try
        {
            List<ConstructionObject> constructionOfType = GlobalDataContainer.It.constrMgr.getConstructionByType(_type);
            List<ConstructionObject> constructionInRange = new List<ConstructionObject>();
            constructionInRange.Clear();
            foreach (var construction in constructionOfType)
            {
                if (construction.isConstructed() == true)
                {
                    // Only the x and y of the world position are used. The test is strict, so a
                    // building exactly at _distance is out of range.
                    if (Vector2.Distance(construction.transform.position, _locationToBuild) < _distance)
                    {
                        constructionInRange.Add(construction);
                    }
                }
            }

            // With _amountNeeded 2, two finished buildings in range pass and one does not.
            if (constructionInRange.Count >= _amountNeeded)
                return true;
            else
                return false;
        }
        catch
        {
            // Any exception thrown while reading the manager or the constructions is reported as
            // not completed.
            return false;
        }
    }
    
}
