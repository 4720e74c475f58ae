/*
 * Destroys all artifacts on the map through the artifacts controller when entered; the action
 * completes at once.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "Remove All Artifacts", menuName = "Scenario/Action/Remove All Artifacts")]
public class ScenarioActionRemoveAllArtifacts : ScenarioAction
{
    public override string GetElementDescription()
    {
        return string.Format("Will remove any and all artifacts from the scene");
    }

    public override void OnEnter(bool fromSave = false)
    {
        GlobalDataContainer.It.ArtifactsController.DestroyAllMapArtifacts();
    }

    public override bool IsCompleted()
    {
        return true;
    }
}
