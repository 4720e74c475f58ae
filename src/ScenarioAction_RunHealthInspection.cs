/*
 * Does its work inside IsCompleted rather than OnEnter, branching on the option chosen in the
 * random event controller. Option A halves the four meal stocks and clears the four inspection
 * counters. Any other option records 80% of each meal stock in those counters, empties all four
 * stocks, and sets the inspection time to 120.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "Action RunHealthInspection", menuName = "Scenario/Action/RunHealthInspection")]
public class ScenarioAction_RunHealthInspection : ScenarioAction
{
    public override string GetElementDescription()
    {
        return "RunHealthInspection";
    }
    public override bool IsCompleted()
    {
        var res = GlobalDataContainer.It.resourcesControl.resourceData;
        var hell = GlobalDataContainer.It.hellProgressController;
        if (GlobalDataContainer.It.RandomEventCtrl.ChoosedOption == RandomEventController.OptionChoosed.OptionA)
        {
            // Adding minus half of the current value halves it, so 30 gloop becomes 15.
            res.add(ResourceType.TASTELESS_GLOOP, -0.5f * res.getValue(ResourceType.TASTELESS_GLOOP));
            res.add(ResourceType.SIMPLE_MEAL, -0.5f * res.getValue(ResourceType.SIMPLE_MEAL));
            res.add(ResourceType.TASTY_MEAL, -0.5f * res.getValue(ResourceType.TASTY_MEAL));
            res.add(ResourceType.DIVINE_MEAL, -0.5f * res.getValue(ResourceType.DIVINE_MEAL));

            hell.RandomEventsHealthInspectionA = 0;
            hell.RandomEventsHealthInspectionB = 0;
            hell.RandomEventsHealthInspectionC = 0;
            hell.RandomEventsHealthInspectionD = 0;
        }
        else
        {
            // The counters are computed before the stocks are emptied, and the order matters:
            // reversed, they would store zeros. For example, 25 simple meals stores (int)20.0 =
            // 20, and 7 stores (int)5.6 = 5.
            hell.RandomEventsHealthInspectionA = (int)(0.8f * res.getValue(ResourceType.TASTELESS_GLOOP));
            hell.RandomEventsHealthInspectionB = (int)(0.8f * res.getValue(ResourceType.SIMPLE_MEAL));
            hell.RandomEventsHealthInspectionC = (int)(0.8f * res.getValue(ResourceType.TASTY_MEAL));
            hell.RandomEventsHealthInspectionD = (int)(0.8f * res.getValue(ResourceType.DIVINE_MEAL));
            res.add(ResourceType.TASTELESS_GLOOP, -res.getValue(ResourceType.TASTELESS_GLOOP));
            res.add(ResourceType.SIMPLE_MEAL, -res.getValue(ResourceType.SIMPLE_MEAL));
            res.add(ResourceType.TASTY_MEAL, -res.getValue(ResourceType.TASTY_MEAL));
            res.add(ResourceType.DIVINE_MEAL, -res.getValue(ResourceType.DIVINE_MEAL));
            hell.RandomEventsHealthInspectionTime = 120;
        }
        return true;
    }
    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);
    }
}
