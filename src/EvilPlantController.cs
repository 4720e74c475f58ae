/*
 * Runs the spread and decay of evil plants over the ground grid of the current scenario. init
 * reads the scenario's plant config, registers the command handlers, and in a new game runs the
 * initial spawn. After that, onUpdate counts down a random interval and then runs one step:
 * growth, or decay once Wilt is set. Both steps write plant values straight into the map's ground
 * cells and then redraw the plant tilemap layer. Save and Load carry only the three public flags.
 * The timer is not saved, and the config is read again from the scenario.
 */
using Opencoding.CommandHandlerSystem;
using System.Collections.Generic;
using UnityEngine;
using ZalvaTor.HellArchitect.Map.Marks;

public class EvilPlantController : BaseObject
{
  [SerializeField]
  private EvilPlantMapLayer _MapLayer;

  [Header("Spawn")]
  [SerializeField]
  private float _SpawnChance;

  private EvilPlantConfig _Config = null;

  /// <summary>
  /// Seconds left until the next growth or wilt step. It starts at 0, so after Load the first
  /// unpaused frame runs a step at once.
  /// </summary>
  private float _TimeToStep = 0;

  public bool Active { get; private set; } = false;
  public bool CanDigPlant { get; set; } = false;

  public bool Wilt { get; private set; } = false;

  /// <summary>
  /// With no current scenario it returns before setting _Config, so onUpdate stays idle. Only a new
  /// game gets the initial spawn; a loaded game returns before it.
  /// </summary>
  public override void init()
  {
    ScenarioConfig scenario = GlobalDataContainer.It.scenarioController.currentScenario;

    if (scenario == null)
      return;

    _Config = scenario.evilPlantConfig;

    base.init();

    if (!inited)
      inited = true;

    CommandHandlers.RegisterCommandHandlers(this);

    if (GlobalDataContainer.It.mainSettings.loadedGame)
      return;

    if (_Config != null)
      EvilPlantStartSpawn();
  }

  private void OnDestroy()
  {
    CommandHandlers.UnregisterCommandHandlers(this);
  }

  public void Load(EvilPlantData save)
  {
    ScenarioConfig scenario = GlobalDataContainer.It.scenarioController.currentScenario;

    _Config = scenario.evilPlantConfig;

    Active = save.Active;
    Wilt = save.Wilt;
    CanDigPlant = save.CanDigPlant;
  }

  public EvilPlantData Save()
  {
    return new EvilPlantData()
    {
      Active = Active,
      Wilt = Wilt,
      CanDigPlant = CanDigPlant,
    };
  }

  /// <summary>
  /// Runs at most one step per call, even when delta covers several intervals. For example, if
  /// _TimeToStep is 0.3 and delta is 0.5, the timer reaches -0.2, one step runs, and a fresh random
  /// interval replaces the timer.
  /// </summary>
  public override void onUpdate(float delta)
  {
    if (_Config == null)
      return;

    if (GlobalDataContainer.It.timeController.isPaused)
      return;

    _TimeToStep -= delta;
    if (_TimeToStep < 0)
    {
      if (Wilt)
      {
        EvilPlantStepWilt();
        _TimeToStep = Random.Range(_Config.WiltStepMin, _Config.WiltStepMax);
      }
      else
      {
        EvilPlantStep();
        _TimeToStep = Random.Range(_Config.GrowUpStepMin, _Config.GrowUpStepMax);
      }
    }
  }

  /// <summary>
  /// Setting the timer to 0 makes the next unpaused update with a positive delta run a wilt step
  /// without waiting.
  /// </summary>
  [CommandHandler]
  public void EvilPlantWilt()
  {
    _TimeToStep = 0;

    Wilt = true;
  }

  /// <summary>
  /// Candidates are valid cells within the Euclidean StartSpawnRange of the configured start point.
  /// Random ones are drawn without repeats, as many as StartSpawnAmount allows. With 3 candidates
  /// and an amount of 5, only 3 plants appear; with 7 candidates, 5 appear.
  /// </summary>
  [CommandHandler]
  public void EvilPlantStartSpawn()
  {
    Active = true;

    MapDataInfo mapData = GlobalDataContainer.It.mapInfo;

    int[,] pLayer = new int[mapData.map.columnsCount, mapData.map.rowsCount];
    for (int i = 0; i < mapData.map.columnsCount; i++)
      for (int j = 0; j < mapData.map.rowsCount; j++)
        pLayer[i, j] = 0;

    Vector2 startSpawnPos = new Vector2(_Config.StartSpawnX, _Config.StartSpawnY);
    int startSpawnRange = _Config.StartSpawnRange;

    List<Vector2> allSpawnPoints = new List<Vector2>();
    for (int i = 0; i < mapData.map.columnsCount; i++)
    {
      for (int j = 0; j < mapData.map.rowsCount; j++)
      {
        Vector2 gridPos = new Vector2(i, j);

        if (Vector2.Distance(gridPos, startSpawnPos) > startSpawnRange)
          continue;

        if (!IsValidToSpawn(i, j, mapData.map))
          continue;

        allSpawnPoints.Add(gridPos);
      }
    }

    int spawnAmount = allSpawnPoints.Count < _Config.StartSpawnAmount ? allSpawnPoints.Count : _Config.StartSpawnAmount;
    for (int i = 0; i < spawnAmount; i++)
    {
      int index = Random.Range(0, allSpawnPoints.Count);
      int x = (int)allSpawnPoints[index].x;
      int y = (int)allSpawnPoints[index].y;

      int baseIndex = mapData.map.columnsCount * x + y;
      GroundCellHolder cell = mapData.map.grid[baseIndex];
      cell.evilPlant = 1;
      cell.evilPlantRot = GetPlantRot(x, y, mapData.map);
      cell.evilPlantType = GetPlantType(x, y);
      // Removing the used point keeps the next draw from picking the same cell twice.
      allSpawnPoints.RemoveAt(index);
    }

    _MapLayer.updateTilemap();

    // The first timer after spawning is drawn from the wilt range, even though Wilt is still false
    // here.
    _TimeToStep = Random.Range(_Config.WiltStepMin, _Config.WiltStepMax);
  }

  /// <summary>
  /// Picks a variant from the parity of the cell coordinates, so the four variants alternate in a
  /// 2x2 pattern. For example, (3,4) gives resX 1 and resY 0, so the result is 2.
  /// </summary>
  private int GetPlantType(int x, int y)
  {
    int resX = x % 2;
    int resY = y % 2;
    if (resX == 0)
    {
      if (resY == 0)
        return 0;
      else
        return 1;
    }
    else
    {
      if (resY == 0)
        return 2;
      else
        return 3;
    }
  }

  /// <summary>
  /// Border cells return 0 so that the neighbour lookups below stay inside the grid. Inside the
  /// grid, the result depends on whether the cell at y+1 and the cell at x-1 are empty. For
  /// example, an empty cell at y+1 with a non-empty cell at x-1 gives 1.
  /// </summary>
  private int GetPlantRot(int x, int y, MapGrid map)
  {
    if (x < 1 || x >= map.columnsCount - 1 || y < 1 || y >= map.rowsCount - 1)
      return 0;

    bool plantCheckDown = map.grid[map.columnsCount * (x + 0) + (y + 1)].isEmpty();
    bool plantCheckUp = map.grid[map.columnsCount * (x + 0) + (y - 1)].isEmpty();
    bool plantCheckLeft = map.grid[map.columnsCount * (x - 1) + (y + 0)].isEmpty();
    bool plantCheckRight = map.grid[map.columnsCount * (x + 1) + (y + 0)].isEmpty();

    if (plantCheckDown)
    {
      if (plantCheckLeft)
        return 0;
      else
        return 1;
    }
    else
    {
      if (plantCheckLeft)
        return 2;
      else
        return 3;
    }
  }

  /// <summary>
  /// Checks the up to eight surrounding cells and skips any that fall outside the map. It returns
  /// true on the first empty one.
  /// </summary>
  private bool HasEmptyFieldNear(int x, int y, MapGrid map)
  {
    for (int preX = -1; preX <= 1; preX++)
    {
      for (int preY = -1; preY <= 1; preY++)
      {
        if (preX == 0 && preY == 0)
          continue;

        int newX = x + preX;
        if (newX < 0 || newX >= map.columnsCount)
          continue;

        int newY = y + preY;
        if (newY < 0 || newY >= map.rowsCount)
          continue;

        int baseIndex = map.columnsCount * newX + newY;
        GroundCellHolder cell = map.grid[baseIndex];
        if (cell.isEmpty())
          return true;
      }
    }

    return false;
  }

  /// <summary>
  /// The bounds check comes first, which lets callers pass neighbour coordinates off the map edge.
  /// A cell qualifies only if it has no plant, is not dug, is not empty itself, and touches an
  /// empty cell.
  /// </summary>
  private bool IsValidToSpawn(int x, int y, MapGrid map)
  {
    if (x < 0 || x >= map.columnsCount)
      return false;

    if (y < 0 || y >= map.rowsCount)
      return false;

    int baseIndex = map.columnsCount * x + y;
    GroundCellHolder cell = map.grid[baseIndex];
    return cell.evilPlant == 0 && !cell.digged && !cell.isEmpty() && HasEmptyFieldNear(x, y, map);
  }

  /// <summary>
  /// Values 1 to 4 each have a WiltChance chance per step to move up by one, and 5 turns into 0,
  /// which removes the plant. Values of 0 or less and 6 or more are left alone. For example, a cell
  /// at 3 with WiltChance 0.2 becomes 4 on about one step in five.
  /// </summary>
  private void EvilPlantStepWilt()
  {
    MapDataInfo mapData = GlobalDataContainer.It.mapInfo;
    for (int x = 0; x < mapData.map.columnsCount; x++)
    {
      for (int y = 0; y < mapData.map.rowsCount; y++)
      {
        int baseIndex = mapData.map.columnsCount * x + y;
        GroundCellHolder cell = mapData.map.grid[baseIndex];
        if (cell.evilPlant <= 0 || cell.evilPlant >= 6)
          continue;

        if (Random.value < _Config.WiltChance)
        {
          if (cell.evilPlant == 5)
            cell.evilPlant = 0;
          else
            cell.evilPlant++;
        }
      }
    }

    _MapLayer.updateTilemap();
  }

  /// <summary>
  /// New plants are gathered in pLayer first and written afterwards, so a plant placed in this step
  /// cannot spread again in the same step.
  /// </summary>
  public void EvilPlantStep()
  {
    MapDataInfo mapData = GlobalDataContainer.It.mapInfo;

    int[,] pLayer = new int[mapData.map.columnsCount, mapData.map.rowsCount];
    for (int x = 0; x < mapData.map.columnsCount; x++)
      for (int y = 0; y < mapData.map.rowsCount; y++)
        pLayer[x, y] = 0;

    for (int x = 0; x < mapData.map.columnsCount; x++)
    {
      for (int y = 0; y < mapData.map.rowsCount; y++)
      {
        if (mapData.map.grid[mapData.map.columnsCount * x + y].evilPlant > 0)
        {
          for (int preX = -1; preX <= 1; preX++)
          {
            for (int preY = -1; preY <= 1; preY++)
            {
              // Each neighbour is tried only with probability GrowUpChance, because the check
              // skips it when the roll falls below 1 - GrowUpChance.
              if (Random.value < (1 - _Config.GrowUpChance))
                continue;

              if (preX == 0 && preY == 0)
                continue;

              int newX = x + preX;
              int newY = y + preY;
              if (IsValidToSpawn(newX, newY, mapData.map))
              {
                pLayer[newX, newY] = 1;
                // Setting preX past its bound also ends the outer neighbour loop, so each existing
                // plant seeds at most one new cell per step.
                preX = 10;
                break;
              }
            }
          }
        }
      }
    }

    for (int x = 0; x < mapData.map.columnsCount; x++)
    {
      for (int y = 0; y < mapData.map.rowsCount; y++)
      {
        if (pLayer[x, y] <= 0)
          continue;

        // Unless CanDigPlant is set, any task mark on a newly overgrown cell is removed.
        if (!CanDigPlant)
          CancelMapTaskAt(x, y);

        int baseIndex = mapData.map.columnsCount * x + y;
        GroundCellHolder cell = mapData.map.grid[baseIndex];
        cell.evilPlant = pLayer[x, y];
        cell.evilPlantRot = GetPlantRot(x, y, mapData.map);
        cell.evilPlantType = GetPlantType(x, y);
      }
    }

    _MapLayer.updateTilemap();
  }

  /// <summary>
  /// Only the first mark found at the cell is handled. A character assigned to it is released
  /// before the mark is erased. Returning right after the erase means the loop never continues over
  /// a list that may have changed.
  /// </summary>
  private void CancelMapTaskAt(int x, int y)
  {
    List<MapMark> taskList = GlobalDataContainer.It.tasksController.marksCtrl.activeMarks;
    for (int i = 0; i < taskList.Count; i++)
    {
      if (taskList[i].pos.x == x && taskList[i].pos.y == y)
      {
        if (taskList[i].assignedStateController != null)
          taskList[i].erasePlayer();

        GlobalDataContainer.It.tasksController.marksCtrl.tryEraseAt(taskList[i].index);
        return;
      }
    }
  }
}
