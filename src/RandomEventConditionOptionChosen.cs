/*
 * Scenario condition that passes when the random event controller's chosen option equals the
 * configured option; it reports no progress text.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Random Event Condition Option", menuName = "Scenario/Condition/Random Event Condition Option")]
public class RandomEventConditionOptionChosen : ScenarioCondition
{
    [SerializeField] RandomEventController.OptionChoosed value;

    public override string GetElementDescription()
    {
        return "RandomEvent Option Condition Needs to be: " + value.ToString();
    }

    public override string GetProgress()
    {
        return string.Empty;
    }

    public override bool IsCompleted()
    {
        // When the global container is not yet available, this returns false instead of reading
        // the controller.
        if (GlobalDataContainer.It != null && GlobalDataContainer.It.RandomEventCtrl.ChoosedOption == value)
            return true;
        else
            return false;
    }
}
