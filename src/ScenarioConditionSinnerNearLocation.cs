/*
 * Scenario condition met when the closest character is strictly nearer than _distance to a fixed
 * map point, measured in the XY plane. Progress always reads 0/1, even once the condition is
 * completed.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Condition Close to Location", menuName = "Scenario/Condition/SinnerCloseToLocation")]
public class ScenarioConditionSinnerNearLocation : ScenarioCondition
{
    [Tooltip("Distance in meters from location to reach that we consider in range")]
    [SerializeField] private float _distance = 1f;

    [Tooltip("Location on map that we reference with given distance")]
    public Vector2 _locationToReach = Vector2.zero;

    [Tooltip("Add info about distance to sinner")]
    public bool locationInfo = true;

    float _closestDistance = float.PositiveInfinity;

    public override string GetElementDescription()
    {
        return string.Format($"Checks if at least one sinner is within {_distance} from map location of {_locationToReach.ToString()}");
    }

    public override string GetProgress()
    {
        return "0/1";
    }

    public override bool IsCompleted()
    {
        // Starting at float.MaxValue means that with no characters the comparison below fails.
        float shortestDist = float.MaxValue;

        foreach (var member in GlobalDataContainer.It.charsMgr.characters)
        {
            // The character's position converts to Vector2, so its z coordinate is ignored.
            float localDist = Vector2.Distance(member.transform.position, _locationToReach);
            if (localDist < shortestDist)
                shortestDist = localDist;
        }

        // The test is strict less-than, so with _distance 1 a character exactly 1 away does not
        // count, unlike the construction variant, which uses <=.
        if (shortestDist < _distance)
        {
            return true;
        }

        return false;
    }

    public override void Reset()
    {
        base.Reset();
    }
}
