/*
 * Scenario condition that passes once the artifacts controller holds an artifact whose data is the
 * configured ArtifactData. It scans the owned list on every check, and its progress text is always
 * the fixed string 0/1.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ConditionArtifactTake", menuName = "Scenario/Condition/ArtifactTake")]
public class ScenarioConditionArtifactTake : ScenarioCondition
{
    public ArtifactData artifactData;
    public override bool IsCompleted()
    {
        var artifacts = GlobalDataContainer.It.ArtifactsController.Artifacts;
        if (artifacts != null)
        {
            for (int i = 0; i < artifacts.Count; i++)
            {
                // Null entries and entries without data never match; the first matching entry ends
                // the scan.
                if (artifacts[i] != null &&
                    artifacts[i].Data != null &
                    artifacts[i].Data == artifactData)
                {
                    return true;
                }
            }
        }

        return false;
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
        return string.Format("Take artifact");
    }

    public override string GetProgress()
    {
        return "0/1";
    }
}
