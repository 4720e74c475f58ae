/*
 * Ends the currently active artifact early by setting its remaining time down to its minimum time.
 * When no artifact is active the action does nothing, and it completes at once.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "Action Disable Active Artifact", menuName = "Scenario/Action/Disable Active Artifact")]
public class ScenarioActionDisableActiveArtifact : ScenarioAction
{
    public override string GetElementDescription()
    {
        return "Disable Active Artifact";
    }

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);

        Artifact _activeArtifact = GlobalDataContainer.It.ArtifactsController.ActiveArtifact;
        if (_activeArtifact != null)
        {
            _activeArtifact.RemainingTime = _activeArtifact.MinTime;
        }
    }

    public override bool IsCompleted()
    {
        return true;
    }
}
