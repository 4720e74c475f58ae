/*
 * Supplies the current scenario and its map through a three-step fallback. It also shows the
 * objectives container only when tutorials are enabled in the main settings, and it has no
 * per-tick work.
 */
using UnityEngine;

public class GameTypeController : BaseObject
{
    public GameObject objectivesContainer;
    public MapDataInfo getMapForCurrentGameType() {
        return getCurrentScenario().scenarioMap;
    }

    public ScenarioControlBase[] scenarios;

    /// <summary>
    /// Order of lookup: the scenario controller's current scenario, then the scenario named in the
    /// main settings, then the first one from ScenarioConfig.GetAll.
    /// </summary>
    public ScenarioConfig getCurrentScenario() {
        ScenarioConfig scen = GlobalDataContainer.It.scenarioController.currentScenario;

        if (scen)
        {
            return scen;
        }

        scen = ScenarioConfig.Get(GlobalDataContainer.It.mainSettings.scenarioName);
        if (scen) {
            return scen;
        }

        return ScenarioConfig.GetAll()[0];
    }

    /// <summary>
    /// The work runs only on the first call. The objectives container is enabled and then hidden
    /// again when showTutorial is off.
    /// </summary>
    public override void init()
    {
        if (!inited)
        {
            HellSettings settings = GlobalDataContainer.It.mainSettings;
            objectivesContainer.SetActive(true);

            if (!settings.showTutorial) {
                objectivesContainer.SetActive(false);
            }

            base.init();
            inited = true;
        }
    }

    /// <summary>
    /// Left empty and does not call the base method.
    /// </summary>
    public override void onFixedUpdate(float fixedDelta)
    {
        
    }
}
