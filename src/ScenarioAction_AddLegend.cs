/*
 * Spawns one random legend through the characters instancer when entered, and completes at once.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "Add Legend Action", menuName = "RandomEvents/Actions/AddLegend")]
public class ScenarioAction_AddLegend : ScenarioAction
{
    public override string GetElementDescription()
    {
        return "Adds legend";
    }

    public override bool IsCompleted()
    {
        return true;
    }

    public override void OnEnter(bool fromSave = false)
    {
        GlobalDataContainer.It.charsInstancer.SpawnRandomLegend();
    }
}
