/*
 * Scenario condition met once the character selection panel is seen active and enabled. The result
 * latches in finished until OnEnter clears it, so closing the panel afterwards keeps the condition
 * complete and GetProgress at 1/1.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Condition OpenCharacterCard", menuName = "Scenario/Condition/OpenCharacterCard")]
public class ScenarioConditionOpenCharacterCard : ScenarioCondition
{
    public bool finished = false;

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(false);
        finished = false;
    }

    public override void Update()
    {
        base.Update();
    }

    public override string GetElementDescription()
    {
        return "OpenCharacterCard";
    }

    public override bool IsCompleted()
    {
        if (finished == true) 
            return true;

        // A missing global container, selection controller or character panel makes the condition
        // report not completed instead of throwing, and leaves finished unchanged.
        if (GlobalDataContainer.It == null)
            return false;

        if (GlobalDataContainer.It.selectionPanelsCtrl == null)
            return false;

        if (GlobalDataContainer.It.selectionPanelsCtrl.characterPanel == null)
            return false;

        // Only a true result sticks, because the early return above skips this read once finished
        // is set.
        finished = GlobalDataContainer.It.selectionPanelsCtrl.characterPanel.isActiveAndEnabled;
        return finished;
    }

    public override string GetProgress()
    {
        if (finished == false)
            return "0/1";
        else
            return "1/1";
    }
}
