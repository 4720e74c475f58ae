/*
 * Removes every placed construction whose building type is listed in _constructions, through the
 * construction manager's call that also moves characters out.
 */
using System.Collections.Generic;

using UnityEngine;

[CreateAssetMenu (fileName = "Action Destroy Buildings", menuName = "Scenario/Action/Destroy Buildings")]
public class ScenarioActionDestroyBuildings : ScenarioAction
{
    public SpriteConstruction[] _constructions;

    public override string GetElementDescription()
    {
        return "Destroy construcions";
    }

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);

        if (_constructions != null)
        {
            List<ConstructionObject> list = GlobalDataContainer.It.constrMgr.constructions;

            // Matches are gathered first and removed afterwards, so the scan does not walk
            // constrMgr.constructions while the removal calls may be changing it.
            List<ConstructionObject> constrToRemove = new List<ConstructionObject>();
            for (int i = 0; i < _constructions.Length; i++)
            {
                if (_constructions[i] != null) // there might be empty slots
                {
                    for (int j = 0; j < list.Count; j++)
                    {
                        // A type listed twice adds each matching object twice, so that object
                        // reaches the removal call twice.
                        if (list[j].construct == _constructions[i])
                        {
                            constrToRemove.Add(list[j]);
                        }
                    }
                }
            }
            foreach(ConstructionObject obj in constrToRemove)
            {
                GlobalDataContainer.It.constrMgr.removeConstructionAndMoveOutCharacters(obj);
            }
        }
    }

    public override bool IsCompleted()
    {
        return true;
    }
}
