using UnityEngine;
using Xunit;
using ZalvaTor.HellArchitect.Map.Marks;

/// <summary>
/// The map actions by typed input in the first scenario: digging marked rock, placing a building from the build panel,
/// deconstructing and cancelling, with the rules the marks, the map and the payment put on them; the map overlays. The start cave's floor
/// is row 50; row 49 under it is rock; the mushroom farm stands on cells 53..54 x 50..51.
/// </summary>
public class MapActionsTests : Play
{
    static string[] Drag(int x0, int y0, int x1, int y1) =>
        new[] { "mouse " + At(x0, y0), "hold Mouse0", "frames 3", "mouse " + At(x1, y1), "frames 3", "release Mouse0" };

    /// <summary>
    /// Basic buildings (F1), the third slot is the toilet (1x2, 5 dirt); the pointer comes from the panel to the cell and
    /// a click places it.
    /// </summary>
    static void PlaceToilet(int x, int y) => Send("key F1", "ui BuildSlot2/Build", "mouse 0 0", "mouse " + At(x, y), "click " + At(x, y));

    static MapMark Mark(int x, int y) => G.marksController.getMarkAt(x, y);
    static bool Marked(int x, int y, CommandType type) => !Mark(x, y).isEmpty() && Mark(x, y).commandType == type;

    [Fact]
    public void DugRockBecomesCaveAndGivesItsDirtAndOre()
    {
        NewGame();
        float dirt = Res(ResourceType.DIRT), coal = Res(ResourceType.COAL), metal = Res(ResourceType.METAL);
        Assert.Equal(Host.Assets.Coal, Cell(47, 49).resource);
        Assert.Equal(Host.Assets.Metal, Cell(48, 49).resource);
        float coalOre = Cell(47, 49).resourceValue, metalOre = Cell(48, 49).resourceValue;
        int soilCells = (Cell(47, 49).groundType == Host.Assets.Soil ? 1 : 0) + (Cell(48, 49).groundType == Host.Assets.Soil ? 1 : 0);

        Send("ui ActionPanel/Dig");
        Send(Drag(47, 49, 48, 49));
        Assert.True(Marked(47, 49, CommandType.DIG) && Marked(48, 49, CommandType.DIG));

        Send("wait 30");

        Assert.True(Cell(47, 49).digged && Cell(48, 49).digged);
        Assert.True(Mark(47, 49).isEmpty() && Mark(48, 49).isEmpty());
        float multiplier = G.difficultyManager.digResourcesMultiplier;
        Assert.Equal(dirt + soilCells * (int)(G.mainSettings.dirtResourcesValue * multiplier), Res(ResourceType.DIRT));
        Assert.Equal(coal + (int)(coalOre * multiplier), Res(ResourceType.COAL));
        Assert.Equal(metal + (int)(metalOre * multiplier), Res(ResourceType.METAL));
    }

    [Fact]
    public void DigMarksGoOnlyOnRockAndAnAbandonedDragLeavesNone()
    {
        NewGame();
        Send("ui ActionPanel/Dig");
        // A box over two rock cells and the cave above them.
        Send(Drag(50, 49, 51, 51));
        Assert.True(Marked(50, 49, CommandType.DIG) && Marked(51, 49, CommandType.DIG));
        Assert.True(Mark(50, 50).isEmpty() && Mark(51, 51).isEmpty());

        // A right click in the middle of a drag leaves the action; the drag's preview marks go with it.
        Send("mouse " + At(46, 49), "hold Mouse0", "frames 3", "mouse " + At(47, 49), "frames 3");
        Assert.Equal(CommandType.DIG, Mark(47, 49).commandType);
        Send("click " + At(47, 49) + " right", "release Mouse0");
        Assert.True(Mark(46, 49).isEmpty() && Mark(47, 49).isEmpty());
        Assert.True(Marked(50, 49, CommandType.DIG));
    }

    [Fact]
    public void PlacedBuildingIsPaidAndBuiltByASinner()
    {
        NewGame();
        float dirt = Res(ResourceType.DIRT);

        PlaceToilet(51, 50);

        var toilet = BuildingAt(51, 50);
        Assert.Equal(Host.Assets.Toilet, toilet.construct);
        Assert.NotEqual(ConstructionObject.ConstructionStatus.WORKING, toilet.status);
        Assert.True(Marked(51, 50, CommandType.BUILD));
        Assert.Equal(dirt - 5, Res(ResourceType.DIRT));

        Send("wait 25");

        Assert.Equal(ConstructionObject.ConstructionStatus.WORKING, toilet.status);
        Assert.True(Cell(51, 51).isConstructionBuilt());
    }

    [Fact]
    public void BuildingIsRefusedOverAnotherOneAndWithoutResources()
    {
        NewGame();
        int count = G.constrMgr.constructions.Count;
        float dirt = Res(ResourceType.DIRT);

        PlaceToilet(53, 50);
        Assert.Equal(count, G.constrMgr.constructions.Count);
        Assert.Equal(dirt, Res(ResourceType.DIRT));

        Send("console clearResources");
        PlaceToilet(51, 50);
        Assert.Null(BuildingAt(51, 50));
        Assert.True(Mark(51, 50).isEmpty());
        Assert.Equal(count, G.constrMgr.constructions.Count);
    }

    [Fact]
    public void BuildingPlacedInRockIsBuiltOnceItsCellsAreDug()
    {
        NewGame();
        // Both cells of the toilet are rock under the cave's floor: they get dig marks and the toilet waits for them.
        PlaceToilet(52, 48);

        var toilet = BuildingAt(52, 48);
        Assert.NotNull(toilet);
        Assert.True(Marked(52, 48, CommandType.DIG) && Marked(52, 49, CommandType.DIG));

        Send("wait 40");

        Assert.True(Cell(52, 48).digged && Cell(52, 49).digged);
        Assert.Equal(ConstructionObject.ConstructionStatus.WORKING, toilet.status);
    }

    [Fact]
    public void DeconstructedBuildingIsRemovedAndRefunded()
    {
        NewGame();
        var farm = BuildingAt(53, 50);
        float dirt = Res(ResourceType.DIRT);

        Send("ui ActionPanel/Deconstruct", "mouse " + At(53, 50), "click " + At(53, 50));
        Assert.True(Marked(53, 50, CommandType.DECONSTRUCT));

        Send("wait 25");

        Assert.False(farm);
        Assert.Null(BuildingAt(53, 50));
        Assert.False(Cell(53, 50).hasConstruction() || Cell(54, 51).hasConstruction());
        Assert.True(Mark(53, 50).isEmpty());
        Assert.Equal(dirt + 10, Res(ResourceType.DIRT));    // the farm's cost
    }

    [Fact]
    public void CancelledBuildingIsTakenOffAndItsCostGivenBack()
    {
        NewGame();
        float dirt = Res(ResourceType.DIRT);
        PlaceToilet(51, 50);

        Send("ui ActionPanel/Cancel", "mouse " + At(51, 50), "click " + At(51, 50));

        Assert.Null(BuildingAt(51, 50));
        Assert.False(Cell(51, 50).hasConstruction());
        Assert.True(Mark(51, 50).isEmpty());
        Assert.Equal(dirt, Res(ResourceType.DIRT));
    }

    [Fact]
    public void CancelStopsDiggingAndDeconstructingButLeavesTheBuilding()
    {
        NewGame();
        var farm = BuildingAt(53, 50);
        Send("ui ActionPanel/Deconstruct", "mouse " + At(53, 50), "click " + At(53, 50), "wait 4");
        Assert.Equal(ConstructionObject.ConstructionStatus.DESTROYING, farm.status);
        Send("ui ActionPanel/Dig", "mouse " + At(51, 49), "click " + At(51, 49));
        Assert.True(Marked(51, 49, CommandType.DIG));

        // A click over the dig mark before a sinner is done with it, then one over the farm being taken down.
        Send("ui ActionPanel/Cancel", "click " + At(51, 49), "mouse " + At(53, 50), "click " + At(53, 50));

        Assert.True(Mark(51, 49).isEmpty() && Mark(53, 50).isEmpty());
        Send("wait 15");
        Assert.False(Cell(51, 49).digged);
        Assert.True(farm);
        Assert.Equal(ConstructionObject.ConstructionStatus.WORKING, farm.status);
    }

    [Fact]
    public void TheOverlayBarsTogglesTurnTheirMapOverlaysOnAndOff()
    {
        NewGame();
        var overlays = new (string toggle, ZalvaTor.HellArchitect.Map.Overlays.BaseMapOverlayController overlay)[]
        {
            ("Lights", G.lightsController), ("Decorations", G.decorsController), ("Legends", G.legendsOverlay), ("Devils", G.DevilsOverlay),
        };
        foreach (var (toggle, overlay) in overlays)
        {
            Send("ui Overlays/" + toggle);
            Assert.True(overlay.IsTurnedOn(), toggle);
            Send("ui Overlays/" + toggle);
            Assert.False(overlay.IsTurnedOn(), toggle);
        }
    }
}
