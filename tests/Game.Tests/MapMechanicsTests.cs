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
    static string At(int x, int y) => $"{Screen.width / 2 + 100 * (x - 50) + 50} {Screen.height / 2 + 100 * (y - 50) + 50}";

    /// <summary>Marks the row of cells x0..x1 for digging.</summary>
    static string[] Dig(int x0, int x1, int y) =>
        new[] { "ui ActionPanel/Dig", "mouse " + At(x0, y), "hold Mouse0", "frames 3", "mouse " + At(x1, y), "frames 3", "release Mouse0", "ui ActionPanel/Select" };

    static GroundCellHolder Cell(int x, int y) => G.mapInfo.map.GetCellAt(x, y);
    static bool Marked(int x, int y) => !G.marksController.getMarkAt(x, y).isEmpty();
    static ConstructionObject BuildingAt(int x, int y) => G.constrMgr.getConstructionByPos(new Vector2(x, y));
    static float Res(ResourceType type) => G.resourcesControl.resourceData.getValue(type);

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
}
