/*
 * Runs a shrinking border hazard on the map. Once active, a timer advanced in onUpdate grows _Size
 * every StepTime seconds. Each growth rebuilds the dark and red values of every cell, removes
 * constructions the dark band newly reaches, erases marks in the red ring and moves characters out
 * of dark cells. init takes the config from the current scenario, while Load restores the active
 * flag, timer and size from BattleRoyaleData and Save writes them back. Map cells are looked up
 * everywhere as grid[columnsCount * x + y].
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

[CreateAssetMenu(menuName = "Scenario/BattleRoyaleConfig")]
public class BattleRoyaleConfig : ScriptableObject
{
    public float StepTime;
}

public class BattleRoyaleController : BaseObject
{
    [SerializeField] BattleRoyaleMapLayer _MapLayer;
    [SerializeField] TileBase darkTile;
    [SerializeField] TileBase redTile;
    [SerializeField] GroundType darkGroundType;
    [SerializeField] GroundType redGroundType;

    /// <summary>
    /// Null when the current scenario has no battle royale config, and init then leaves the
    /// controller inactive.
    /// </summary>
    BattleRoyaleConfig _Config;
    int _Size;
    float _TimeToStep;
    bool _Active;

    public bool Active => _Active;

    /// <summary>
    /// Clears the static Loaded flag so that a later Load marks a restored session. With no current
    /// scenario it returns before base.init and leaves all other state untouched.
    /// </summary>
    public override void init()
    {
        Loaded = false;
        var scenario = GlobalDataContainer.It.scenarioController.currentScenario;
        if (scenario == null)
            return;
        _Config = scenario.battleRoyaleConfig;
        base.init();
        if (!inited)
        {
            inited = true;
        }
        _Active = _Config != null;
    }

    public static bool Loaded;

    /// <summary>
    /// Restores the saved state and redraws the map at once, which also re-runs construction
    /// removal and character teleporting for the restored size.
    /// </summary>
    public void Load(BattleRoyaleData save)
    {
        Loaded = true;
        var scenario = GlobalDataContainer.It.scenarioController.currentScenario;
        _Config = scenario.battleRoyaleConfig;

        _Active = save.Active;
        _TimeToStep = save.TimeToStep;
        _Size = save.Size;
        UpdateMap();
    }

    public BattleRoyaleData Save()
    {
        return new BattleRoyaleData
        {
            Active = _Active,
            TimeToStep = _TimeToStep,
            Size = _Size
        };
    }

    public override void onUpdate(float delta)
    {
        if (_Active)
        {
            // A fresh controller starts with _TimeToStep at 0, so its first update with a positive
            // delta steps right away; later steps wait StepTime.
            _TimeToStep -= delta;
            if (_TimeToStep < 0)
                Step();
        }
    }

    void Step()
    {
        _Size++;
        UpdateMap();
        _TimeToStep = _Config.StepTime;
    }

    /// <summary>
    /// Darkens a fixed 20-cell border once. _Active is raised because
    /// TeleportCharacterFromDarkField does nothing while inactive, then cleared so onUpdate does
    /// not keep shrinking the map.
    /// </summary>
    public void RunForPerkTheVoid()
    {
        _Active = true;
        _Size = 20;
        UpdateMap();
        _Active = false;
    }

    void UpdateMap()
    {
        var marksController = GlobalDataContainer.It.marksController;
        var mapInfo = GlobalDataContainer.It.mapInfo;
        int w = mapInfo.map.columnsCount;
        int h = mapInfo.map.rowsCount;
        for (int x = 0; x < w; x++)
        {
            for (int y = 0; y < h; y++)
            {
                var mapCell = mapInfo.map.grid[mapInfo.map.columnsCount * x + y];
                // A cell is dark (100) when it lies within _Size of an edge: with w = 100 and
                // _Size = 3, columns 0-2 and 98-99 are dark. DarkFieldHandler fires only when a
                // cell's value rises, so each construction is removed once, as the band reaches
                // it.
                int dark = (x < _Size || x > w - _Size || y < _Size || y > h - _Size) ? 100 : 0;
                if (mapCell.battleRoyaleDark < dark)
                    DarkFieldHandler(x, y);
                mapCell.battleRoyaleDark = dark;
                // Red uses the strict opposite test, so it covers the dark band plus a one-cell
                // ring. In the example above, columns 3 and 97 are red but not dark, and marks
                // there are erased.
                mapCell.battleRoyaleRed = ((x > _Size && x < w - _Size && y > _Size && y < h - _Size)) ? 0 : 100;
                if (mapCell.battleRoyaleDark == 0 && mapCell.battleRoyaleRed > 0)
                    marksController.tryEraseAt(new Vector2Int(x, y), false);
            }
        }
        TeleportCharactersInDarkFields();
        _MapLayer.updateTilemap();
    }

    void TeleportCharactersInDarkFields()
    {
        var mapInfo = GlobalDataContainer.It.mapInfo;
        foreach (Character ch in GlobalDataContainer.It.charsMgr.characters)
            if (mapInfo.map.isValidIndex(ch.MapPositionX, ch.MapPositionY) && mapInfo.map.grid[mapInfo.map.columnsCount * ch.MapPositionX + ch.MapPositionY].battleRoyaleDark > 0)
                TeleportCharacterFromDarkField(ch);
    }

    public void TeleportCharacterFromDarkField(Character ch)
    {
        if (Active)
        {
            var mapInfo = GlobalDataContainer.It.mapInfo;
            var newPos = GetNearestValidField(mapInfo, ch.MapPositionX, ch.MapPositionY);
            ch.setMapPosition(newPos.x, newPos.y);
            ch.setGlobalPosition(new Vector3(newPos.x, newPos.y, 0));
        }
    }

    /// <summary>
    /// Searches square rings at distances 1 to 9 around (x, y), with each side adding 2d cells. It
    /// returns the candidate with zero darkness and an empty cell that is closest by straight-line
    /// distance, and the first ring with any candidate wins. With no candidate within 9 cells it
    /// returns (50, 50).
    /// </summary>
    Vector2Int GetNearestValidField(MapDataInfo map, int x, int y)
    {
        var pos = new Vector2(x, y);
        for (int d = 1; d < 10; d++)
        {
            var list = new List<Vector2Int>();
            for (int i = -d; i < d; i++)
            {
                if (map.map.isValidIndex(x + i, y - d))
                    list.Add(new Vector2Int(x + i, y - d));
                if (map.map.isValidIndex(x + i, y + d))
                    list.Add(new Vector2Int(x + i, y + d));
                if (map.map.isValidIndex(x - d, y + i))
                    list.Add(new Vector2Int(x - d, y + i));
                if (map.map.isValidIndex(x + d, y + i))
                    list.Add(new Vector2Int(x + d, y + i));
            }
            int minInd = -1;
            float minDist = float.MaxValue;
            for (int i = 0; i < list.Count; i++)
            {
                var cellX =  list[i].x;
                var cellY =  list[i].y;
                var mapCell = map.map.grid[map.map.columnsCount * cellX + cellY];
                if (mapCell.battleRoyaleDark == 0 && mapCell.isEmpty())
                {
                    float dist = Vector2.Distance(list[i], pos);
                    if (dist < minDist)
                    {
                        minDist = dist;
                        minInd = i;
                    }
                }
            }
            if (minInd != -1)
                return list[minInd];
        }
        return new Vector2Int(50, 50);
    }

    void DarkFieldHandler(int x, int y)
    {
        var pos = new Vector2Int(x, y);
        var constr = GlobalDataContainer.It.constrMgr.getConstructionByPos(pos);
        if (constr != null)
            GlobalDataContainer.It.constrMgr.removeConstructionAndMoveOutCharacters(constr);
    }
}
