/*
 * Scenario condition met when the research controller reports the referenced asset as developed.
 * The controller is only queried on frames whose count is a multiple of FrameCheckInterval.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Condition Technology Researched", menuName = "Scenario/Condition/Technology Researched")]
public class ScenarioConditionIsTechnologyResearched : ScenarioCondition
{
    public ScriptableObject ConstructionToResearch;

    public int FrameCheckInterval = 60;

    public override string GetElementDescription()
    {
        return string.Format("Checks if given technology is researched");
    }

    public override string GetProgress()
    {
        return string.Empty;
    }

    public override bool IsCompleted()
    {
        // On every other frame this reports false even when the technology is researched. With the
        // default of 60, only frames such as 60 and 120 can succeed. The interval must be
        // positive, because the modulo divides by it.
        if (Time.frameCount % FrameCheckInterval != 0)
            return false;

        bool isResearched = GlobalDataContainer.It.researchController.IsTechDeveloped(ConstructionToResearch);
        return isResearched;
    }
}
