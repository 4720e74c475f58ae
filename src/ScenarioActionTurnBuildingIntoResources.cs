/*
 * On entry, turns a placed building into resource cells. It finds the live construction matching
 * the configured one's ID, records the cells that construction covers, and removes it. It then
 * grows that footprint by radius 5. For every grown cell the map gives a crystal rotation for, it
 * adds the configured resource, rotates the cell, and raises an event carrying the cell's
 * position.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "TurnBuildingIntoResoruces", menuName = "Scenario/Action/Building To Resources")]
public class ScenarioActionTurnBuildingIntoResources : ScenarioAction
{
    public GroundType GroundTypeRes;
    public int AmountValue;
    public int DigPointsValue;
    public GameEvent onCreateEvent;
    public BaseConstruction Construction;
    public override string GetElementDescription()
    {
        return "turn one of " + Construction?.name + " into " + GroundTypeRes?.name;
    }

    public override bool IsCompleted()
    {
        return true;
    }

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);
        var construction = GlobalDataContainer.It.constrMgr.getConstructionByID(Construction.constructionID);
        // The footprint is taken before removeConstruction is called, so it reflects the building
        // as it stood.
        var positions = construction.construct.getConstructionPositions(construction.pos);       
        GlobalDataContainer.It.constrMgr.removeConstruction(construction);
        
        SetCrystalInRadius(positions, 5);
    }

    void SetCrystalInRadius(List<Vector2> positions, int r)
    {
        List<Vector2> crystalsPos = new List<Vector2>();
        var map = GlobalDataContainer.It.mapInfo;

        foreach(var expandedPos in ExpandPositions(positions, r))
        {
            var rot = map.map.GetCrystalRotationFor(expandedPos);
            // Cells with no rotation from the map are skipped, so only those cells get a resource.
            if (rot.HasValue)
            {
                CreateCrystalAt(expandedPos, rot.Value);
                crystalsPos.Add(expandedPos);
            }
        }
    }

    List<Vector2> ExpandPositions(List<Vector2> positions,int radius)
    {
        // The set merges cells that lie within range of several footprint cells, so no crystal is
        // created twice.
        HashSet<Vector2> pool = new HashSet<Vector2>();

        foreach(var p in positions)
        {
            // The bounds are half-open. With radius 5 around (10,10), ix and iy run from 5 to 14.
            // The strict distance test then drops any point exactly 5 away, such as (5,10).
            for(float ix = p.x - radius; ix < p.x + radius; ix++)
            {
                for (float iy = p.y - radius; iy < p.y + radius; iy++)
                {               
                    var pos = new Vector2(ix, iy);
                    if((p - pos).magnitude < radius && !pool.Contains(pos))
                    {               
                        pool.Add(pos);
                    }
                }
            }
        }

        return pool.ToList();
    }

    void CreateCrystalsAt(List<Vector2> positions,CrystalRotation rot)
    {
        foreach(var p in positions)
        {
            CreateCrystalAt(p, rot);
        }
    }

    void CreateCrystalAt(Vector2 position, CrystalRotation rot)
    {
        var map = GlobalDataContainer.It.mapInfo.map;
        map.addResource((int)position.x, (int)position.y, GroundTypeRes);
        map.GetCellAt((int)position.x, (int)position.y).SetRotation(rot);
        // The event's vector parameter is set just before Raise, so each raise carries the cell
        // just created.
        onCreateEvent.eventParams.vec3Param = position;
        onCreateEvent.Raise();
    }
}
