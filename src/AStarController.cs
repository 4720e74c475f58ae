/*
 * Binds the pathfinding system to the global map info on first init, then rebuilds its node map on
 * every dig event. A debug tilemap shows the same map and is shown or hidden by the path-finding
 * settings.
 */
using UnityEngine;

public class AStarController : BaseObject
{

    public AStarSystem system;

    private HellSettings settings;

    [Header("Debug")]
    public BaseMapLayer debugTilemap;

    public virtual void onDig(EventParams params_)
    {
        updateAStarMap();
    }

    public virtual void updateAStarMap()
    {
        system.updateNodeMap();
    }

    public override void init()
    {
        // The inited guard turns repeated init calls into no-ops; init must run before onDig so
        // usedMap is set before updateNodeMap uses the system.
        if(!inited)
        {
            settings = GlobalDataContainer.It.mapInfo.settings;

            system.usedMap = GlobalDataContainer.It.mapInfo;

            system.initSystem();

            debugTilemap.map = GlobalDataContainer.It.mapInfo;
            debugTilemap.setActive(settings.pathFindingSettings.showDebugGrid);
            debugTilemap.updateTilemap();

            inited = true;
        }
    }
}
