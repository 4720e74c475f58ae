/*
 * Adds the artifact whose ID is set on the asset to the artifacts controller as soon as the action
 * is entered, and completes at once.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "Action Add Artifact", menuName = "Scenario/Action/Add Artifact")]
public class ScenarioActionAddArtifact : ScenarioAction
{
    public int artifactID;

    public override void OnEnter(bool fromSave = false)
    {
        GlobalDataContainer.It.ArtifactsController.AddArtifact(artifactID);
    }

    public override string GetElementDescription()
    {
        return "Add Artifact " + artifactID;
    }

    public override bool IsCompleted()
    {
        return true;
    }
}
