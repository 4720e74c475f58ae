/*
 * Opens the random event panel of the type set on the asset and holds the scenario until the
 * player has chosen an option. The RandomEventAction actions read ChoosedOption in OnEnter, so
 * they rely on a choice having been made first.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "ActionOpenRandomEventPanel", menuName = "Scenario/Action/OpenRandomEventPanel")]
public class ScenarioActionOpenRandomEventPanel : ScenarioAction
{
    [SerializeField] RandomEventUIPanel.RandomEventPanelType panelType;

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);

        RandomEventController randomEventController = GlobalDataContainer.It.RandomEventCtrl;

        // The panel type is chosen before the panel is shown, so it opens with that type.
        randomEventController.choseRandomEventPanel(panelType);
        randomEventController.ShowRandomEventCtrlPanel();
    }

    public override bool IsCompleted()
    {
        if (GlobalDataContainer.It == null)
        {
            return false;
        }

        RandomEventController randomEventController = GlobalDataContainer.It.RandomEventCtrl;

        // Completion waits for any option other than Null.
        if (GlobalDataContainer.It.RandomEventCtrl == null || GlobalDataContainer.It.RandomEventCtrl.ChoosedOption == RandomEventController.OptionChoosed.Null)
        {
            return false;
        }

        return true;
    }

    public override string GetElementDescription()
    {
        return "Open random event panel";
    }
}
