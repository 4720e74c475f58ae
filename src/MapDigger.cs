/*
 * Registers itself as the global MapDigger in Awake and forwards dig requests to the map it takes
 * from GlobalDataContainer in init. dig and RemoveFromMap clear a tile and raise digEvent with a
 * DigEventData that describes the tile. init must run before use: only dig checks for a missing
 * map.
 */
using UnityEngine;

public class MapDigger : BaseObject {
    #region Public Fields 
    public GameEvent digEvent;

    #endregion

    #region Private Fields 
    private MapDataInfo map;
    #endregion

    #region Protected and Private Methods 

    protected override void Awake() {
        base.Awake();
        GlobalDataContainer.It.MapDigger = this;
    }

    #endregion

    #region Public Methods 
    /// <summary>
    /// Clears the tile but reports fixed values: type -1 and ground 0, which the inline notes
    /// describe as air or cave ground.
    /// </summary>
    public virtual void RemoveFromMap(int x, int y) {
        DigEventData data = new DigEventData();

        var tileInfo = map.map.getTileInfo(new Vector2(x, y));

        data.type = -1; // air type - mean empty will set, no a xcavated tiles - will innsert to UI raw data code
        data.value = 0;
        data.groundType = 0;// 0 also mean caveground - air - will innsert to UI raw data code
        data.pos = new Vector2(x, y);

        map.map.dig(x, y);

        digEvent.eventParams.vec3Param = new Vector3(x, y, 0);
        digEvent.eventParams.goParam = data;
        digEvent.Raise();
    }

    public virtual void dig(int x, int y) {
        if(map == null || map.map == null)
            return;

        DigEventData data = new DigEventData();

        // Tile info is read before map.map.dig, so the event reports what the tile held before
        // digging. A tile with no resource reports type -1.
        var tileInfo = map.map.getTileInfo(new Vector2(x, y));
        data.type = tileInfo.cellInfo.resource != null ? tileInfo.cellInfo.resource.typeID : -1;
        data.value = tileInfo.cellInfo.resourceValue;
        data.groundType = tileInfo.cellInfo.groundType.typeID;
        data.pos = new Vector2(x, y);

        // global map tile dig
        map.map.dig(x, y);

        // The same digEvent asset is reused: its parameters are overwritten right before each
        // Raise, so listeners must read them during the raise.
        digEvent.eventParams.vec3Param = new Vector3(x, y, 0);
        digEvent.eventParams.goParam = data;
        digEvent.Raise();
    }


    /// <summary>
    /// Returns whatever the map's tryDig yields for the given work points, with no extra handling
    /// here.
    /// </summary>
    public virtual float tryDig(int x, int y, float workPoints) {
        return map.map.tryDig(x, y, workPoints);
    }

    /// <summary>
    /// A locked cell still counts as free when its construction state is PREPARE_BUILD. The
    /// position is truncated to int for the cell lookup.
    /// </summary>
    public virtual bool isLocked(Vector2 pos) {
        return map.map.isLockedAt(pos) && !(map.map.GetCellAt((int)pos.x, (int)pos.y).constructionInfo.state == ConstructionMapInfo.ConstructState.PREPARE_BUILD);
    }

    public override void init() {
        map = GlobalDataContainer.It.mapInfo;
    }
    #endregion
}

/// <summary>
/// A plain data holder for the dig event, derived from UnityEngine.Object; it is carried in the
/// event's goParam.
/// </summary>
public class DigEventData : UnityEngine.Object {
    #region Public Fields 
    public Vector2 pos;
    public int type;
    public int groundType;
    public float value;
    #endregion
}
