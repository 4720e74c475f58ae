/*
 * Scenario condition met when any character stands within distance of any position occupied by the
 * placed construction that has the configured construction's ID. distanceToClosestSim compares
 * every character with every occupied position. GetProgress reruns that full scan through
 * IsCompleted instead of caching it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Condition Close to Construction", menuName = "Scenario/Condition/SinnerCloseToConstruction")]
public class ScenarioConditionSinnerNearConstruction : ScenarioCondition
{
    [SerializeField] public SpriteConstruction Construction;

    [SerializeField] public float distance;

    [SerializeField] public bool locationInfo = true;

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);
        // When no construction is assigned, the null-conditional skips the call on its name.
        Construction?.desc.buildingName.registerEventStandalone();
    }

    public override string GetElementDescription()
    {
        var maybeLocation = Construction?.constructionName;
        return string.Format($"Checks if at least one sinner is within {distance} from map location of {maybeLocation}");
    }

    public override bool IsCompleted()
    {
        // Inclusive comparison, so a character exactly at the threshold counts.
        return distanceToClosestSim() <= distance;
    }

    public override string GetProgress()
    {
        if (!IsCompleted()) return "0/1";
        else return "1/1";
    }

    private float distanceToClosestSim()
    {
        // This local shadows the distance field, so the threshold itself is only read in
        // IsCompleted. With no characters, PositiveInfinity is returned and the check fails.
        float distance = float.PositiveInfinity;

        ConstructionObject construction = GlobalDataContainer.It.constrMgr.getConstructionByID(Construction.constructionID);
        // If no construction is placed, float.MaxValue is returned, which exceeds any finite
        // threshold, so the condition fails.
        if (!construction)
            return float.MaxValue;

        Vector2 pos = construction.pos;
        var allLocations = construction.construct.getConstructionPositions(pos);

        foreach (var c in GlobalDataContainer.It.charsMgr.characters)
        {
            Vector3 charPos= c.transform.position;
            foreach (var loc in allLocations)
            {
                // The character's Vector3 position converts to Vector2 by dropping z. A character
                // at (3,4,5) and a tile at (0,0) are therefore 5 apart.
                var d = Vector2.Distance(charPos, loc);
                if (d < distance)
                {
                    distance = d;
                }
            }
        }

        return distance;
    }
}
