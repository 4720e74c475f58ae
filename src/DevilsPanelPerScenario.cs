/*
 * A serializable pairing of one scenario with the devil constructions offered in it.
 */
using System;
using UnityEngine;

[Serializable]
public class DevilsPanelPerScenario
{
    [SerializeField]
    private ScenarioConfig _scenario;
    [SerializeField]
    private BaseConstruction[] _devils;

    public ScenarioConfig Scenario { get => _scenario; set => _scenario = value; }
    public BaseConstruction[] Devils { get => _devils; set => _devils = value; }
}
