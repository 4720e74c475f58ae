/*
 * Moves a UI card to a position set per scenario. This happens once in Start, based on the
 * scenario that is currently running.
 */
using System.Collections.Generic;
using UnityEngine;

public class FuseBoxCardPositionSetter : MonoBehaviour
{
    [SerializeField]
    private List<PositionPerScenario> positionPerScenarios;

    private void Start()
    {
        if (positionPerScenarios == null)
        {
            return;
        }

        // Returns without moving the card when no GlobalDataContainer instance exists.
        if (GlobalDataContainer.It == null)
        {
            return;
        }

        // Every matching entry is applied in list order, so the last match wins; with no match,
        // the card keeps its laid-out position.
        foreach (PositionPerScenario positionPerScenario in positionPerScenarios)
        {
            if (positionPerScenario.Scenario == GlobalDataContainer.It.scenarioController.currentScenario)
            {
                GetComponent<RectTransform>().anchoredPosition = positionPerScenario.Position;
            }
        }
    }
}

/// <summary>
/// One pairing of a scenario with an anchored position, edited in the inspector.
/// </summary>
[System.Serializable]
public class PositionPerScenario
{
    [SerializeField]
    private ScenarioConfig scenario;
    [SerializeField]
    private Vector3 position;

    public ScenarioConfig Scenario => scenario;
    public Vector3 Position => position;
}
