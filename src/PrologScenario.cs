/*
 * A scenario that adds a figure controller on top of the base scenario setup and forwards each
 * scenario tick to that controller.
 */
using UnityEngine;

public class PrologScenario : ScenarioControlBase
{
    public PrologScenarioFigureController figureController;

    public override void onInitScenario()
    {
        base.onInitScenario();
        figureController.init();
    }

    public override void updateScenario(float fixedDelta)
    {
        base.updateScenario(fixedDelta);
        figureController.onFixedUpdate(fixedDelta);
    }
}
