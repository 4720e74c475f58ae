/*
 * Scenario condition that passes while the artifacts controller's active artifact carries the
 * configured ArtifactData. Only the currently active artifact is looked at, not the owned list.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ConditionArtifactUse", menuName = "Scenario/Condition/ArtifactUse")]
public class ScenarioConditionArtifactUse : ScenarioCondition
{
    public ArtifactData artifactData;
    public override bool IsCompleted()
    {
        var artifact = GlobalDataContainer.It.ArtifactsController.ActiveArtifact;

        // A missing active artifact or missing data fails the check, so a null artifactData field
        // never matches.
        return artifact != null &&
            artifact.Data != null &&
            artifact.Data == artifactData;
    }

    public override void Reset()
    {
        base.Reset();
    }

    public override void OnEnter(bool fromSave = false)
    {
    }

    public override string GetElementDescription()
    {
        return string.Format("Use artifact");
    }

    public override string GetProgress()
    {
        return "0/1";
    }
}
