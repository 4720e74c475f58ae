/*
 * On entry, swaps one artifact for another by numeric ID through the artifacts controller, then
 * counts as completed immediately.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Action Replace Artifact", menuName = "Scenario/Action/Replace Artifact")]
public class ScenarioActionReplaceArtifact : ScenarioAction
{
    public int replaceFromID;
    public int replaceToID;

    public override void OnEnter(bool fromSave = false)
    {
        GlobalDataContainer.It.ArtifactsController.ReplaceArtifact(replaceFromID, replaceToID);
    }

    public override string GetElementDescription()
    {
        // Shows both IDs, for example 3 and 7 give "Replace Artifact 3 to 7".
        return "Replace Artifact " + replaceFromID.ToString() + " to " + replaceToID.ToString();
    }

    public override bool IsCompleted()
    {
        return true;
    }
}
