/*
 * Asset that holds a list of scenario configs and finds one by its asset name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Scenarios List Config", menuName = "Scenario/Scenarios List")]
public class ScenariosListConfig : ScriptableObject
{
    public List<ScenarioConfig> scenarios;

    public ScenarioConfig GetScenario(string name)
    {
        // Returns the first config whose name matches exactly and case-sensitively, or null when
        // none matches.
        return scenarios.Find(scenarioConfig => scenarioConfig.name.Equals(name));
    }
}
