/*
 * Each test gets a fresh 10x10 MapGrid of empty cells from the constructor. The grid is wrapped in
 * one MapDataInfo that the GlobalDataContainer, the A* system and the ConstructionsManager all
 * share, and the manager also gets its construction and warning prefabs. Blueprint makes a
 * SpriteConstruction whose footprint mask has only its first `width` entries set. The tests add
 * constructions through the manager and then check three things: the manager's lookups, the grid
 * cells' construction info, and removal, either at once or queued until the next onUpdate. They
 * also check the built counts.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The constructions manager's rules that building, deconstruction and the tasks rest on, run on a
/// 10x10 map held by the scene's GlobalDataContainer.
/// </summary>
public class ConstructionsTests
{
    private readonly ConstructionsManager mgr;
    private readonly MapGrid grid;

    public ConstructionsTests()
    {
        // Every service made below is hung on this container, and the code under test reaches the
        // map, pathfinding, notifications and the manager through it.
        var container = new GameObject("GlobalDataContainer").AddComponent<GlobalDataContainer>();

        grid = ScriptableObject.CreateInstance<MapGrid>();
        grid.columnsCount = 10;
        grid.rowsCount = 10;
        // 100 = columnsCount * rowsCount; each slot gets its own holder, so no cell is null or
        // shared.
        grid.grid = new GroundCellHolder[100];
        for (int i = 0; i < grid.grid.Length; i++)
            grid.grid[i] = new GroundCellHolder();
        // onStart runs only after the sizes and cells are set.
        grid.onStart();
        var mapInfo = ScriptableObject.CreateInstance<MapDataInfo>();
        mapInfo.map = grid;
        container.mapInfo = mapInfo;

        container.aStarController = new GameObject("AStar").AddComponent<AStarController>();
        // The A* system reads the same MapDataInfo the manager uses, and it is initialised only
        // after usedMap is set, so its map is the grid the asserts inspect.
        container.aStarController.system = ScriptableObject.CreateInstance<AStarSystem>();
        container.aStarController.system.usedMap = mapInfo;
        container.aStarController.system.initSystem();
        container.NotificationsManager = new GameObject("Notifications").AddComponent<NotificationsManager>();

        mgr = new GameObject("Constructions").AddComponent<ConstructionsManager>();
        mgr.map = mapInfo;
        container.constrMgr = mgr;

        // The construction prefab carries both the ConstructionObject the manager clones and a
        // ConstructionGameObjectInfo.
        var prefab = new GameObject("Construction");
        mgr.constructionPrefab = prefab.AddComponent<ConstructionObject>();
        prefab.AddComponent<ConstructionGameObjectInfo>();
        mgr.warningPrefab = new GameObject("Warning");
        mgr.warningPrefab.AddComponent<BuildingWarningSprite>();
    }

    /// <summary>
    /// A blueprint whose footprint is one row of the given width.
    /// </summary>
    private static SpriteConstruction Blueprint(int id, BaseConstruction.BuildingRole role, BuildingType.Type type, int width)
    {
        var c = ScriptableObject.CreateInstance<SpriteConstruction>();
        c.constructionID = id;
        c.role = role;
        c.desc.constructionType = type;
        c.lockGround = false;
        c.BuildingAudioSet = ScriptableObject.CreateInstance<BuildingAudioSet>();
        // The four masks all get 64 entries; only constructionSize is filled below, so the
        // walkable and blockmap masks stay all false.
        var elements = c.getConstrElements();
        elements.constructionSize = new bool[64];
        elements.constructionSizeWalkable = new bool[64];
        elements.constructionWalkable = new bool[64];
        elements.constructionBlockmap = new bool[64];
        // Example: width 2 sets entries 0 and 1; placed at (3, 4), the first test finds it at (3,
        // 4) and (4, 4) but not at (5, 4) or (3, 5).
        for (int x = 0; x < width; x++)
            elements.constructionSize[x] = true;
        return c;
    }

    [Fact]
    public void ConstructionAddedAtAPositionIsFoundThereAndByRoleIdAndType()
    {
        var kitchen = Blueprint(66, BaseConstruction.BuildingRole.PRODUCTION, BuildingType.Type.PRODUCTION, 2);
        var bench = Blueprint(7, BaseConstruction.BuildingRole.DECORATION, BuildingType.Type.DECORATION, 1);

        ConstructionObject obj = mgr.addConstruction(new Vector2Int(3, 4), kitchen, false, true);
        mgr.addConstruction(new Vector2Int(6, 4), bench, false, true);

        // Lookup by position takes both Vector2 and Vector2Int, and either cell of the two-wide
        // footprint returns the same object; the next cell along the row and the cell in the next
        // row are empty.
        Assert.Same(obj, mgr.getConstructionByPos(new Vector2(3, 4)));
        Assert.Same(obj, mgr.getConstructionByPos(new Vector2Int(4, 4)));
        Assert.Null(mgr.getConstructionByPos(new Vector2(5, 4)));
        Assert.Null(mgr.getConstructionByPos(new Vector2(3, 5)));
        Assert.Equal(new[] { obj }, mgr.getConstructionByRole(BaseConstruction.BuildingRole.PRODUCTION));
        Assert.Same(obj, mgr.getConstructionByID(66));
        Assert.Equal(new[] { obj }, mgr.getConstructionByType(BuildingType.Type.PRODUCTION));
        // A construction just added marks its cells PREPARE_BUILD with the blueprint's ID, not a
        // finished state.
        Assert.Equal(ConstructionMapInfo.ConstructState.PREPARE_BUILD, grid.GetCellAt(4, 4).constructionInfo.state);
        Assert.Equal(66, grid.GetCellAt(4, 4).constructionInfo.constructionID);
    }

    [Fact]
    public void RemovingAConstructionFreesItsCells()
    {
        var kitchen = Blueprint(66, BaseConstruction.BuildingRole.PRODUCTION, BuildingType.Type.PRODUCTION, 2);
        ConstructionObject obj = mgr.addConstruction(new Vector2Int(3, 4), kitchen, false, true);
        ConstructionObject deconstructed = null;
        // The handler is attached before removal so the event raised inside removeConstruction is
        // caught.
        mgr.OnConstructionDeconstructed += o => deconstructed = o;

        // Removal acts within this call: the lookups, both footprint cells and their passability
        // are all reset before the asserts, and the event hands back the removed object.
        mgr.removeConstruction(obj);

        Assert.Null(mgr.getConstructionByPos(new Vector2(3, 4)));
        Assert.Null(mgr.getConstructionByID(66));
        Assert.False(grid.GetCellAt(3, 4).hasConstruction());
        Assert.False(grid.GetCellAt(4, 4).hasConstruction());
        Assert.True(grid.GetCellAt(4, 4).constructionInfo.isPassable);
        Assert.Same(obj, deconstructed);
    }

    [Fact]
    public void QueuedRemovalHappensAfterTheNextUpdate()
    {
        var kitchen = Blueprint(66, BaseConstruction.BuildingRole.PRODUCTION, BuildingType.Type.PRODUCTION, 1);
        ConstructionObject obj = mgr.addConstruction(new Vector2Int(3, 4), kitchen, false, true);

        // Queuing the same object twice is accepted, and nothing is removed yet: the construction
        // is still found at its cell until the next onUpdate.
        mgr.QueueConstructionForRemove(obj);
        mgr.QueueConstructionForRemove(obj);
        Assert.Same(obj, mgr.getConstructionByPos(new Vector2(3, 4)));

        // One onUpdate, even with zero delta, empties the list despite the duplicate entry.
        mgr.onUpdate(0f);

        Assert.Empty(mgr.constructions);
        Assert.False(grid.GetCellAt(3, 4).hasConstruction());
    }

    [Fact]
    public void BuiltCountCountsOnlyFinishedOnesWhenAsked()
    {
        var kitchen = Blueprint(66, BaseConstruction.BuildingRole.PRODUCTION, BuildingType.Type.PRODUCTION, 1);
        ConstructionObject finished = mgr.addConstruction(new Vector2Int(1, 1), kitchen, false, true);
        mgr.addConstruction(new Vector2Int(3, 1), kitchen, false, true);
        // Only `finished` has its work points reset to the maximum; that is what makes it count as
        // built below.
        finished.resetWorkPointsToMax();

        // By ID without the flag both count (2); with onlyBuilded only the finished one (1). The
        // blueprint overload and the parameterless one both give 1, so they count finished ones
        // only. An ID with no constructions gives 0.
        Assert.Equal(2, mgr.getConstructedCount(66));
        Assert.Equal(1, mgr.getConstructedCount(66, onlyBuilded: true));
        Assert.Equal(1, mgr.getConstructedCount(kitchen));
        Assert.Equal(1, mgr.getConstructedCount());
        Assert.Equal(0, mgr.getConstructedCount(67));
    }
}
