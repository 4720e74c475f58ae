/*
 * Digs out a fixed list of grid cells immediately on entry. For each cell it first erases any task
 * mark there through the marks controller, then digs the cell with the map digger.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Action Dig Immediately", menuName = "Scenario/Action/DigImmediately")]
public class ScenarioActionDigImmediately : ScenarioAction
{
    public Vector2Ser[] cells;

    public override void OnEnter(bool fromSave = false)
    {
        MapDigger mapDigger = GlobalDataContainer.It.MapDigger;

        if (cells != null)
        {
            for (int i = 0; i < cells.Length; i++)
            {
                if (cells[i] != null)
                {
                    // The int casts truncate coordinates toward zero, so (3.7, 2.2) digs cell (3,
                    // 2).
                    Vector2Int gridPos = new Vector2Int((int)cells[i].x, (int)cells[i].y);

                    GlobalDataContainer.It.tasksController.marksCtrl.tryEraseAt(gridPos, false);
                    mapDigger.dig((int)cells[i].x, (int)cells[i].y);
                }
 
            }
        }
    }

    public override string GetElementDescription()
    {
        return "";
    }

    public override bool IsCompleted()
    {
        return true;
    }
}
