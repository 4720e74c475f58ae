/*
 * Scenario condition met once the character panel is active and shows a LegendCharacter. Like the
 * character-card condition, finished latches true until OnEnter resets it, and GetProgress
 * reflects that flag.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "Condition Open Legend Card", menuName = "Scenario/Condition/Open Legend Card")]
public class ScenarioConditionOpenLegendCard : ScenarioCondition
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
        return "Open Legend Character Card";
    }

    public override bool IsCompleted()
    {
        if (finished == true) 
            return true;

        // Each missing link in the chain from the global container to the panel's character ends
        // the check with false, without touching finished.
        if (GlobalDataContainer.It == null)
            return false;

        if (GlobalDataContainer.It.selectionPanelsCtrl == null)
            return false;

        if (GlobalDataContainer.It.selectionPanelsCtrl.characterPanel == null)
            return false;

        if (GlobalDataContainer.It.selectionPanelsCtrl.characterPanel.isActiveAndEnabled == false)
            return false;

        // The Unity object truth test treats an unassigned or destroyed character as absent.
        if (!GlobalDataContainer.It.selectionPanelsCtrl.characterPanel.character)
            return false;

        if (GlobalDataContainer.It.selectionPanelsCtrl.characterPanel.character is LegendCharacter)
        {
            finished = true;
            return true;
        }

        // This point is only reached while finished is false, so a non-legend character keeps
        // GetProgress at 0/1.
        finished = false;
        return false;
    }

    public override string GetProgress()
    {
        if (finished == false)
            return "0/1";
        else
            return "1/1";
    }
}
