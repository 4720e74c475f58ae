/*
 * On entry, adds one character built from configured parameters to the system at a grid position,
 * then completes at once.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Action Spawn Character", menuName = "Scenario/Action/Spawn Character")]
public class ScenarioActionSpawnCharacter : ScenarioAction
{
    public CharacterParameters characterParam;
    public Vector2Int pos;

    public override void OnEnter(bool fromSave = false)
    {
        // Only a fresh entry spawns. When fromSave is true, or no parameters are assigned, nothing
        // is added.
        if (!fromSave && characterParam != null)
        {
            GlobalDataContainer.It.charsInstancer.addCharacterToSystem(pos, false, false, characterParam);
        }
    }

    public override string GetElementDescription()
    {
        return "Spawn character " + (characterParam == null ? "NULL" : characterParam.GetSimName());
    }

    public override bool IsCompleted()
    {
        return true;
    }
}
