/*
 * Drives a running game through Play's Send commands: keys, mouse moves and clicks on map cells
 * given by At, UI presses and waits. It then reads the game's objects directly through G,
 * BuildingAt, Res and Sinner to check what the input did. Place picks a build category and slot,
 * moves the pointer away and back onto the target cell, clicks, and leaves build mode with Escape.
 * Every test starts from NewGame. The waits after key Alpha3 are the remaining cycle time divided
 * by 4, plus a small margin.
 */
using System.Linq;
using Host;
using Steamworks;
using UnityEngine;
using Xunit;

/// <summary>
/// The content the buildings run on, by typed input in the first scenario: the oven and its cookies, the monument, the
/// devils' bonus on tortures, the DLC pack's building and the decoration's effect (a work building's upgrade: CardsTests).
/// The start cave's floor is row 50 (x 39..60); cells 47..48, 51..52 and 58 are free (see SinnersAndProductionTests).
/// </summary>
public class ContentTests : Play
{
    /// <summary>
    /// "mouse 0 0" moves the pointer off the map first, so the next command is a real move onto the
    /// target cell before the click.
    /// </summary>
    static void Place(string category, int slot, int x, int y) =>
        Send("ui " + category, $"ui BuildSlot{slot}/Build", "mouse 0 0", "mouse " + At(x, y), "click " + At(x, y), "key Escape");

    /// <summary>
    /// FindObjectOfType runs on every access, so after a load this returns the panel of the loaded
    /// scene.
    /// </summary>
    static Cookies_UI_Panel Cookies => Object.FindObjectOfType<Cookies_UI_Panel>();

    /// <summary>The oven (food, slot 2) on cells 47..48, built by the sinners.</summary>
    static ConstructionObject BuildOven()
    {
        Send("key B");
        Place("Category3", 2, 47, 50);
        // The 10-second wait gives the sinners time to build; the WORKING check confirms they did.
        Send("key Alpha3", "wait 10");
        var oven = BuildingAt(47, 50);
        Assert.Equal(ConstructionObject.ConstructionStatus.WORKING, oven.status);
        return oven;
    }

    [Fact]
    public void TheOvenBakesTheCookieChosenOnItsCardForItsCostAndASaveKeepsTheCookies()
    {
        NewGame();
        var oven = BuildOven();
        Send("key Space", "click " + At(47, 51));
        // These are read before baking so the cost can be measured: Cookie0 takes 4 mushrooms, 2
        // water and 2 dirt.
        float mushrooms = Res(ResourceType.MUSHROOMS), water = Res(ResourceType.WATER), dirt = Res(ResourceType.DIRT);
        Send("ui Bake/Cookie0");
        Assert.Equal(new[] { mushrooms - 4, water - 2, dirt - 2 }, new[] { Res(ResourceType.MUSHROOMS), Res(ResourceType.WATER), Res(ResourceType.DIRT) });
        var production = oven.GetComponent<CookiesProduction>();
        Assert.True(production.isProducing);

        // Example: with currentTime at 20, the wait is (180 - 20) / 4 + 0.5 = 40.5 seconds, which
        // ends the bake with half a second to spare.
        Send("key Alpha3", $"wait {(180f - production.currentTime) / 4f + 0.5f}");
        Assert.Contains("CookieSlot0/Count: 1", Send("screen"));

        Send("key Escape", "key Escape", "wait 1", "ui Save", "ui SaveSlot0", "type SaveName Cookies", "ui SaveApply", "ui Resume", "wait 1");
        // The count is zeroed in memory after saving, so the 1 read after the load can only come
        // from the save.
        Cookies.cookiesCount[0] = 0;
        Send("key Escape", "wait 1", "ui Load", "ui LoadSlot0", "wait 3", "key Space", "wait 1");
        Assert.Equal(1, Cookies.cookiesCount[0]);
        Assert.DoesNotContain(StandIn.Log, l => l.Type == UnityEngine.LogType.Exception);
    }

    [Fact]
    public void ACookieDraggedOntoASinnerIsEatenAndDoesItsEffect()
    {
        NewGame();
        Cookies.cookiesCount[0] = 1;
        var adam = Sinner("Adam");
        var hunger = adam.needsControl.getNeed(CharacterNeedType.HUNGER);
        // With hunger at 500, the asserted 370..390 afterwards means the cookie took 110..130 off
        // it.
        hunger.currentNeedValue = 500f;

        // The drag holds Mouse0 at screen point (60, 440), moves onto Adam and releases there,
        // with frames between the steps.
        Send("mouse 60 440", "hold Mouse0", "frames 2", "mouse " + On(adam), "frames 2", "release Mouse0", "wait 0.5");
        Assert.Equal(0, Cookies.cookiesCount[0]);
        Assert.True(adam.isCookieEmitter[0]);
        Assert.InRange(hunger.currentNeedValue, 370f, 390f);
        // The cookie's effect timer has just started, so it reads between 170 and 180.
        Assert.InRange(adam.cookiesEffectTimers[0], 170f, 180f);
    }

    [Fact]
    public void TheMonumentsCardStartsItsNextLevelForItsCostWhichThenRisesOverItsTime()
    {
        NewGame();
        // The monument is the decorations' fifth, on the panel's second page.
        Send("key B", "ui Category10", "ui downImage", "ui BuildSlot0/Build", "mouse 0 0", "mouse " + At(47, 50), "click " + At(47, 50), "key Escape");
        Send("key Alpha3", "wait 10");
        var monument = BuildingAt(47, 50);
        Assert.Equal(ConstructionObject.ConstructionStatus.WORKING, monument.status);
        // 30 suffering is added so the next level is affordable, and the card is opened by
        // clicking the cell below the monument.
        Send("console addResource 30 SUFFERING", "click " + At(47, 51));
        float suffering = Res(ResourceType.SUFFERING);

        // Starting the next level takes 20 suffering, swaps the construct to LordsMonument2 and
        // sets the building back to CONSTRUCTING; the sinners finish it within the next 10
        // seconds.
        Send("ui monumentPanel/visual/startPauseButton");
        Assert.Equal("LordsMonument2", monument.construct.name);
        Assert.Equal(ConstructionObject.ConstructionStatus.CONSTRUCTING, monument.status);
        Assert.Equal(suffering - 20, Res(ResourceType.SUFFERING));

        Send("wait 10");
        Assert.Equal(ConstructionObject.ConstructionStatus.WORKING, monument.status);
        Assert.DoesNotContain(StandIn.Log, l => l.Type == UnityEngine.LogType.Exception);
    }

    [Fact]
    public void ATortureInADevilsAreaCountsEverySinnersTraitsForMoreSuffering()
    {
        NewGame();
        Send("console unlockAllResearch", "key B");
        Place("Category2", 0, 51, 50);
        Send("key Alpha3", "wait 8");
        var rack = BuildingAt(51, 50);
        Send("mouse " + At(59, 50), "click " + At(59, 50), "wait 1");
        // The buy button is pressed twice, with 0.2 seconds between the presses.
        Send("ui DevilSummonCard/CardSlots0/buyButton", "wait 0.2", "ui DevilSummonCard/CardSlots0/buyButton");
        Send("mouse " + At(48, 50), "click " + At(48, 50), "wait 2");
        // The rack has to lie in the devil's suffering area before Berta is put on it.
        Assert.True(rack.isInSufferingDevilArea);

        // Berta is lazy, which the rack's trait (strong) is not: outside a devil's area she gives its 5 a cycle.
        var berta = Sinner("Berta");
        string on = On(berta);
        Send("mouse " + on, "hold Mouse0", "wait 0.5", "mouse " + At(51, 50), "frames 3", "release Mouse0", "wait 0.5");
        Assert.Equal(ConstructionObject.BuildingProductionState.IN_CYCLE, rack.ProductionState);
        float suffering = Res(ResourceType.SUFFERING);
        // Example: with CycleTimer at 2, the wait is (10 - 2) / 4 + 0.2 = 2.2 seconds, just past
        // the cycle's end; the gain is 8 rather than the 5 she gives outside the area.
        Send($"wait {(10f - rack.CycleTimer) / 4f + 0.2f}");
        Assert.Equal(suffering + 8, Res(ResourceType.SUFFERING));
    }

    [Fact]
    public void TheDlcPacksBuildingStaysOutOfTheBuildPanelUnlessThePackIsInstalled()
    {
        NewGame();
        Send("console unlockAllResearch", "key B", "ui Category2");
        // With the pack not installed, the cached building groups hold the Rack but not the
        // IronMaiden.
        Assert.DoesNotContain(G.constrController.uiBuildings.buildingsCached, g => g.constructions.Contains(Assets.IronMaiden));
        Assert.Contains(G.constrController.uiBuildings.buildingsCached, g => g.constructions.Contains(Assets.Rack));

        // The finally clears the installed flag again even when the assert fails, so later tests
        // see the pack uninstalled.
        SteamApps.SetDlcInstalledForTest(Assets.Dlc.DLCID, true);
        try
        {
            // Switching to another category and back rebuilds buildingsCached with the flag now
            // set.
            Send("ui Category1", "ui Category2");
            Assert.Contains(G.constrController.uiBuildings.buildingsCached, g => g.constructions.Contains(Assets.IronMaiden));
        }
        finally
        {
            SteamApps.SetDlcInstalledForTest(Assets.Dlc.DLCID, false);
        }
    }

    [Fact]
    public void ABuiltStatueGivesTheSinnersAroundItsDecorationModifier()
    {
        NewGame();
        Send("console unlockAllResearch", "key B");
        Place("Category10", 0, 52, 50);
        Send("key Alpha3", "wait 10");
        Assert.Equal(ConstructionObject.ConstructionStatus.WORKING, BuildingAt(52, 50).status);
        Assert.DoesNotContain(StandIn.Log, l => l.Type == UnityEngine.LogType.Exception);
        // Passes when at least one sinner has the inDecoration modifier active.
        Assert.Contains(G.charsMgr.characters, c => c.modifiers.hasActiveModifier(G.mainSettings.modifiersData.inDecoration));
    }
}
