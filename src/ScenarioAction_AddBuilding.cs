/*
 * On entry, places a configured construction instantly at a position through the construction
 * manager, then completes at once. The editor text prompts for a construction when none is
 * assigned.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Action Add Building", menuName = "Scenario/Action/Action Add Building")]
public class ScenarioAction_AddBuilding : ScenarioAction
{
    public BaseConstruction ConstructionToSpawn;
    public Vector3 PositionToSpawn = Vector3.zero;
    [Tooltip("Can be used to scale a prefab on spawn")]
    public Vector3 ScaleToSpawn = new Vector3(1, 1, 1);
    public override string GetElementDescription()
    {
        if(!ConstructionToSpawn)
        {
            return string.Format("Please plug in construction, that you would like to spawn.");
        }

        return string.Format(string.Format("Will add construction {0} into scene at {1} position.",ConstructionToSpawn.constructionName, PositionToSpawn));
    }

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);
        // The cast to Vector2 drops z, so a position of (3, 4, 9) places the construction at (3,
        // 4).
        GlobalDataContainer.It.constrMgr.addInstantConstruction((Vector2)PositionToSpawn, ConstructionToSpawn, true);
    }

    public override bool IsCompleted()
    {
        return true;
    }
}
