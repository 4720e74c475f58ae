using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The map mechanics by typed input: in "The Overgrown Circle" (Scenario2, the crystals' map) the evil plant, the
/// crystals and the great crystal; in "The Drowned Circle" (Scenario3) the water, the battle royale's darkness and the
/// buried fuse box; in the first scenario the wrecking ball. The start cave's floor is row 50 (x 39..60).
/// </summary>
public class MapMechanicsTests : Play
{
    /// <summary>Marks the row of cells x0..x1 for digging.</summary>
    static string[] Dig(int x0, int x1, int y) =>
        new[] { "ui ActionPanel/Dig", "mouse " + At(x0, y), "hold Mouse0", "frames 3", "mouse " + At(x1, y), "frames 3", "release Mouse0", "ui ActionPanel/Select" };

    static bool Marked(int x, int y) => !G.marksController.getMarkAt(x, y).isEmpty();

    /// <summary>A new game of the scenario on the menu's tile n (2: Scenario2, 3: Scenario3, after the first scenario's and the prologue's).</summary>
    void Play(int tile)
    {
        Host.Game.Start(dataDir);
        Send("wait 6", "ui NewGame", "ui Scenario", $"ui ScenarioTile(Clone)#{tile}", "ui Hell", "wait 3", "key Space", "wait 1");
    }

    [Fact]
    public void FuseBoxIsDugOutChargedBySufferingAndSwitchedOn()
    {
        Play(3);
        var fuseParams = Host.Assets.FuseParams;
        Assert.True(fuseParams.HasHandlerInstance);
        Send(Dig(47, 48, 48));
        Send(Dig(47, 48, 49));
        Send("key Alpha3", "wait 30", "key Alpha1");
        var fuse = BuildingAt(47, 48);
        Assert.Same(Host.Assets.FuseBox, fuse.construct);
        Assert.True(fuseParams.FuseDiggedOutSO.Value);
        Assert.False(fuseParams.HasHandlerInstance);
        Assert.False(fuseParams.FuseChargedSO.Value);

        // A sinner put in the rack beside it (51, 50) makes suffering, which charges it (10).
        var sinner = G.charsMgr.characters.First(c => c.transform.position.y >= 50);
        Vector3 p = sinner.transform.position;
        Send($"mouse {Screen.width / 2 + 100 * (p.x - 50)} {Screen.height / 2 + 100 * (p.y + 0.2f - 50)}", "hold Mouse0", "wait 0.5",
            "mouse " + At(51, 50), "frames 3", "release Mouse0");
        Assert.Contains("Charge the fuse box with suffering [0/10]", Send("key Alpha3", "wait 1"));
        Send("wait 6", "key Alpha1");
        Assert.True(fuseParams.FuseChargedSO.Value);
        Assert.True(fuseParams.CurrentSufferingGathered >= 10);

        // Its card, with sinners near, switches it on; the task is done and the water drains.
        // (The click goes between the sinners standing in its pit, at (47.5, 49), and those on the floor above.)
        string onFuse = $"{Screen.width / 2 - 250} {Screen.height / 2 - 100}";
        string screen = Send("mouse " + onFuse, "click " + onFuse);
        Assert.Contains("[button] Canvas/Screen/HUD/SelectedInfoPanels/constructionPanel/FuseCard/_UseButton", screen);
        float level = G.WaterLevelControllerInstance.GetWaterLevel();
        Send("ui FuseCard/_UseButton", "wait 1");
        Assert.Equal(ConstructionObject.BuildingGameplayState.WORKING, fuse.currentState);
        Assert.DoesNotContain("Power the pumps", Send("wait 5"));
        Assert.True(G.WaterLevelControllerInstance.GetWaterLevel() < level);
    }

    [Fact]
    public void WaterRisesFromUnderTheMapFloodsAndComesBackWithASave()
    {
        Play(3);
        var water = G.WaterLevelControllerInstance;
        float start = water.GetWaterLevel();
        Assert.InRange(start, -1f, 0f);
        Assert.False(Host.Assets.WaterLevel.IsFlooded);
        Send("wait 4");
        float level = water.GetWaterLevel();
        Assert.InRange(level - start, 1.8f, 2.2f);
        Assert.True(Host.Assets.WaterLevel.IsFlooded);
        Assert.Equal(level, Host.Assets.WaterLevel.WaterLevel, 1);

        Send("key Escape", "wait 1", "ui Save", "ui SaveSlot0", "type SaveName Flood", "ui SaveApply", "ui Resume", "wait 4");
        Assert.True(water.GetWaterLevel() > level + 1.5f);
        Send("key Escape", "wait 1", "ui Load", "ui LoadSlot0", "wait 3", "key Space", "wait 1");
        Assert.Single(Object.FindObjectsOfType<WaterLevelController>());
        // The save of this scenario keeps its buried fuse box too.
        Assert.Single(Object.FindObjectsOfType<DiggableFuseBoxHandler>());
        Assert.InRange(G.WaterLevelControllerInstance.GetWaterLevel(), level, level + 1f);
        float loaded = G.WaterLevelControllerInstance.GetWaterLevel();
        Send("wait 2");
        Assert.InRange(G.WaterLevelControllerInstance.GetWaterLevel() - loaded, 0.8f, 1.2f);
    }

    [Fact]
    public void BattleRoyalesDarknessTakesTheEdgeCellsStepByStep()
    {
        Play(3);
        Assert.True(G.BattleRoyaleController.Active);
        Assert.True(Cell(0, 50).battleRoyaleDark > 0);
        Assert.Equal(0, Cell(1, 50).battleRoyaleDark);
        Assert.True(Cell(1, 50).battleRoyaleRed > 0);
        Assert.False(G.mapInfo.map.canDigAt(1, 50));
        Send("key Alpha3", "wait 8");
        Assert.True(Cell(1, 50).battleRoyaleDark > 0);
        Assert.Equal(0, Cell(3, 50).battleRoyaleRed);
    }

    static int Plants => G.mapInfo.map.grid.Count(c => c.evilPlant > 0);

    [Fact]
    public void EvilPlantSpreadsOverTheRockAndBlocksItsDigging()
    {
        Play(2);
        Assert.True(G.EvilPlantController.Active);
        int plants = Plants;
        Assert.InRange(plants, 1, 4);
        // A plant by the cave's right end, with rock to dig left of it: a dig over both marks only the rock.
        var grid = G.mapInfo.map.grid;
        int at = Enumerable.Range(100, grid.Length - 100).First(i => grid[i].evilPlant > 0 && G.mapInfo.map.canDigAt(i / 100 - 1, i % 100));
        int x = at / 100, y = at % 100;
        Send(Dig(x - 1, x, y));
        Assert.True(Marked(x - 1, y));
        Assert.False(Marked(x, y));
        Send("key Alpha3", "wait 10", "key Alpha1");
        Assert.True(Plants > plants);
    }

    [Fact]
    public void CrystalsAreDugOnceTheCrystalMineStandsAndTheSpecialObjectGivesTheCrystalOfPower()
    {
        Play(2);
        Assert.False(G.mapInfo.map.canDigAt(52, 48));
        Send("key B", "ui Category9", "ui BuildSlot1/Build", "mouse 0 0", "mouse " + At(47, 50), "click " + At(47, 50), "key Escape");
        Send("key Alpha3", "wait 10", "key Alpha1");
        Assert.Equal(ConstructionObject.ConstructionStatus.WORKING, BuildingAt(47, 50).status);
        Assert.True(G.resourcesControl.canDigGreenCrystals);
        Assert.False(G.resourcesControl.canDigBlueCrystals);

        // The special object under the floor holds the Crystal of Power: every sinner's needs stop for its time.
        Send(Dig(50, 50, 49));
        Send("key Alpha3", "wait 4", "key Alpha1");
        Assert.True(Cell(50, 49).digged);
        var crystalOfPower = G.mainSettings.modifiersData.crystalOfPower;
        Assert.All(G.charsMgr.characters, c => Assert.True(c.modifiers.hasActiveModifier(crystalOfPower)));
        Assert.True(G.specialObjsController.isTypeActive(ZalvaTor.HellArchitect.Map.Types.MapSpecialObjectData.SpecialType.Crystal));

        float green = Res(ResourceType.GREEN_CRYSTAL);
        Send(Dig(51, 52, 49));
        Send(Dig(52, 52, 48));
        Send("key Alpha3", "wait 15", "key Alpha1");
        Assert.True(Cell(52, 48).digged);
        Assert.True(Res(ResourceType.GREEN_CRYSTAL) > green);
    }

    [Fact]
    public void GreatCrystalIsDugOutAndGoes()
    {
        Play(2);
        Assert.Contains("Dig out the great crystal", Send("screen"));
        var crystal = BuildingAt(58, 50);
        Assert.Same(Host.Assets.GreatCrystal, crystal.construct);
        Send(Dig(58, 58, 50));
        Assert.True(Marked(58, 50));
        Send("key Alpha3", "wait 15", "key Alpha1");
        Assert.True(Host.Assets.GreatCrystalDug.Value);
        Assert.Null(BuildingAt(58, 50));
        Assert.Contains("Build a crystal mine [0/1]", Send("wait 3"));
    }

    [Fact]
    public void WreckingBallFromTheAltarKnocksDownThePinkStatue()
    {
        NewGame();
        // The pink statue (decorations, the second slot of the second page) on cell 47 of the floor, built by the sinners.
        Send("key B", "ui Category10", "ui downImage", "ui BuildSlot1/Build", "mouse 0 0", "mouse " + At(47, 50), "click " + At(47, 50), "key Escape");
        Send("key Alpha3", "wait 8", "key Alpha1");
        var statue = BuildingAt(47, 50);
        Assert.Same(Host.Assets.PinkStatue, statue.construct);
        Assert.Equal(ConstructionObject.ConstructionStatus.WORKING, statue.status);
        float dirt = Res(ResourceType.DIRT);

        Send("console AddArtifact 3", "mouse " + At(45, 50), "click " + At(45, 50), "ui CardSlots0/UseButton1");
        var machine = G.WreckingBallMachineInstance;
        Assert.NotNull(machine);
        // It flies over the statue, fires, and two seconds later the statue is down (its cost comes back).
        Send("wait 5");
        Assert.Null(BuildingAt(47, 50));
        Assert.Equal(dirt + 5, Res(ResourceType.DIRT));
        Send("wait 4");
        Assert.Null(G.WreckingBallMachineInstance);
        Assert.False(machine);
    }
}
