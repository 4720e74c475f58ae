/*
 * An asset that holds the default devil constructions and the per-scenario overrides.
 * DevilsController searches the overrides by the current scenario and falls back to the defaults.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Scenario/DevilsPerScenario")]
public class DevilsPerScenarioSO : ScriptableObject
{
    [SerializeField]
    private BaseConstruction[] defaultDevilsForScenario;
    [SerializeField]
    private DevilsPanelPerScenario[] devilsPerScenario;
    public BaseConstruction[] DefaultDevilsForScenario { get => defaultDevilsForScenario; set => defaultDevilsForScenario = value; }
    public DevilsPanelPerScenario[] DevilsPerScenario { get => devilsPerScenario; set => devilsPerScenario = value; }
}
