using System.Linq;
using System.Text.RegularExpressions;
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// Legends (summoned at the Wall of Legends for their price, arriving by chance once the wall stands, acting with their
/// modifier) and the hell progress (tasks, levels, talents and perks at the gate's card, and in the architect mode the end
/// goal, which finishes the map for the mode's prize), played through typed input.
/// </summary>
public class LegendsHellProgressTests : Play
{
    static bool InGame(LegendParameters legend) => G.charsMgr.characters.Any(c => c.charParams == legend && c is LegendCharacter);

    /// <summary>The Wall of Legends (decorations, its fourth slot) placed on cells 47..48 and built by the sinners.</summary>
    static void BuildWall()
    {
        Send("key Alpha3", "ui Category10", "ui BuildSlot3/Build", "mouse 0 0", "mouse " + At(47, 50), "click " + At(47, 50), "key Escape", "wait 20");
        Assert.Equal(ConstructionObject.ConstructionStatus.WORKING, G.constrMgr.getConstructionByPos(new Vector2(47, 50)).status);
    }

    [Fact]
    public void ALegendIsSummonedAtTheWallOfLegendsForItsPriceAndActsWithItsModifier()
    {
        NewGame();
        BuildWall();
        // One legend may have come by chance while the wall was built; Midas is summoned unless he came, else Herod.
        var midas = Assets.Legends[1];
        int slot = InGame(midas) ? 0 : 1, summoned = G.charsMgr.characters.Count(c => c is LegendCharacter);
        float essence = Res(ResourceType.ESSENCE), crystals = Res(ResourceType.BLUE_CRYSTALS);

        string screen = Send("mouse " + At(47, 51), "click " + At(47, 51));
        Assert.Contains($"LegendSummonCard/CardSlots{slot}/LegendNameText: {Assets.Legends[slot].charName}", screen);
        Send($"ui CardSlots{slot}/buyButton", "wait 1");
        Assert.True(InGame(Assets.Legends[slot]));
        Assert.Equal(essence - 100 - 50 * summoned, Res(ResourceType.ESSENCE));
        Assert.Equal(crystals - 10 - 5 * summoned, Res(ResourceType.BLUE_CRYSTALS));

        // Midas's modifier gives 5 metal or coal every 10 s.
        float ore = Res(ResourceType.METAL) + Res(ResourceType.COAL);
        Send("wait 4");
        Assert.True(Res(ResourceType.METAL) + Res(ResourceType.COAL) >= ore + 5);
    }

    [Fact]
    public void LegendsArriveByChanceOnlyOnceTheWallOfLegendsStands()
    {
        NewGame();
        Send("console SpawnSims 5");
        Assert.DoesNotContain(G.charsMgr.characters, c => c is LegendCharacter);
        BuildWall();
        Send("console SpawnSims 6");
        Assert.Contains(G.charsMgr.characters, c => c is LegendCharacter);
    }

    static HellProgressController Progress => G.hellProgressController;

    /// <summary>A click on the gate (cells 49..50, 52..54), the hell-progress building: it opens the hell's progress card.</summary>
    static string Gate() => Send("mouse " + At(50, 54), "click " + At(50, 54));

    [Fact]
    public void AHellProgressTaskDoneGivesATalentAndEveryThirdTalentALevel()
    {
        NewGame();
        Send("key Alpha3", "ui Category10", "ui BuildSlot2/Build", "mouse 0 0", "mouse " + At(47, 50), "click " + At(47, 50), "key Escape", "wait 20");
        Assert.Equal(new[] { 1 }, Progress.DoneTasks);
        string screen = Gate();
        Assert.Contains("_TasksItems0/_TitleLabel: Limbo", screen);
        Assert.Contains("_TasksItems0/_RewardLabel: 1", screen);
        Assert.Contains("HellProgressCard/_AvailableTalentsLabel: 1", screen);
        Assert.Matches(@"Population/sinnersCount: \d\d/10\n", screen);

        screen = Send("console AddTalents 2");
        Assert.Equal(1, Progress.HellLevel);
        Assert.Contains("levelUpObject/levelUpText: Hell has grown to level 2.", screen);
        Assert.Matches(@"Population/sinnersCount: \d\d/15\n", screen);
        Assert.DoesNotContain("levelUpObject", Send("ui levelUpObject/Close", "wait 2"));
    }

    [Fact]
    public void APerkBoughtAtTheGateForItsTalentsTakesEffect()
    {
        NewGame();
        Assert.DoesNotContain("_ExchangeButton", Send("ui Overlays/SimList", "ui Overlays/SimList"));
        Gate();
        Send("ui _PerksTopButton", "ui _PerksLeftButtons5", "ui _PerksNextPageButton");
        // Without a talent the HR imp (page 13) can't be bought: pointing at him shows no buy button.
        Assert.DoesNotContain("_PerksItems2/_BuyView", Send("ui _PerksItems2/_RegularView", "ui _PerksPageLabel"));

        Send("console AddTalents 1", "ui _PerksItems2/_RegularView", "ui _PerksItems2/_BuyView");
        Assert.True(Progress.IsPerkActive(HellProgressPerkName.ImpHRAssistant));
        Assert.Equal(0, Progress.AvailableTalents);
        // The HR imp lets a sinner be exchanged from his row in the sim list.
        Assert.Contains("SimListSlot(Clone)/_ExchangeButton", Send("ui Overlays/SimList"));
    }

    [Fact]
    public void ThePerkTheVoidDarkensTheMapsEdges()
    {
        NewGame();
        Assert.Equal(0, Cell(5, 50).battleRoyaleDark);
        Send("console AddTalents 3", "console BuyPerk " + (int)HellProgressPerkName.TheVoid, "wait 1");
        Assert.True(Progress.IsPerkActive(HellProgressPerkName.TheVoid));
        Assert.True(Cell(5, 50).battleRoyaleDark > 0);
        Assert.Equal(0, Cell(30, 50).battleRoyaleDark);
    }

    /// <summary>
    /// Picks the building by its name from its category's pages on the build panel and places it on row 50 at x: in the
    /// cave, or in the rock, which the sinners dig out first.
    /// </summary>
    static void Place(int category, string name, int x)
    {
        string screen = Send("key B", "ui Category" + category);
        for (int page = 0; page < 10 && !screen.Contains("buildingName: " + name + "\n"); page++)
            screen = Send("ui downImage");
        string slot = Regex.Match(screen, @"(BuildSlot\d)/buildingName: " + name + "\n").Groups[1].Value;
        Send($"ui {slot}/Build", "mouse 0 0", "mouse " + At(x, 50), "click " + At(x, 50), "key Escape");
        Assert.NotNull(BuildingAt(x, 50));
    }

    /// <summary>Buys the market's regular offer in that row (as much as the suffering pays, up to its most).</summary>
    static void Buy(int row) => Send("mouse " + At(43, 50), "click " + At(43, 50), $"ui _RegularOfferSlots{row}/BuyButton");

    [Fact]
    public void AnArchitectMapIsFinishedByItsEndGoalAndTheLastMapFinishedOpensTheModesPrize()
    {
        Game.Start(dataDir);
        // The first two maps were finished before, as the end goal keeps them.
        var maps = Assets.SandboxMaps.SandboxRandomMaps;
        HellProgressHighscore.SetCompleted(maps[0].map.name);
        HellProgressHighscore.SetCompleted(maps[1].map.name);
        string screen = Send("wait 6", "ui NewGame", "ui Architect");
        Assert.Contains("HeaderNotFinished: Finish every map to win the prize", screen);
        Assert.DoesNotContain("[button] Canvas/ArchitectModePopup/View/TakePrize", screen);
        Send("ui Map3/Play", "ui Hell", "wait 3", "key Space", "wait 1");

        // Sinners to work and the goods to build and buy with (for their long waits), at the fastest speed; the rock dug
        // out on either side of the cave, through the artifacts buried there.
        Send("console SpawnSims 20", "console addResource 1000 DIRT", "console addResource 100 METAL", "console addResource 1000 SUFFERING",
            "ui fastForwardStateButton", "key D", "mouse " + At(61, 50), "hold Mouse0", "frames 3", "mouse " + At(90, 51), "frames 3",
            "release Mouse0", "mouse " + At(38, 50), "hold Mouse0", "frames 3", "mouse " + At(15, 51), "frames 3", "release Mouse0");
        // 27 of the gate card's tasks: its buildings, three flows (the pump's, with the bar, the cafe and the oven), five
        // tortures and the market's third level.
        Place(10, "Limbo", 47);
        Place(10, "Wall of legends", 51);
        Place(5, "Cafe", 58);
        Place(5, "Water pump", 61);
        Place(3, "Oven", 67);
        Place(10, "Monument of the Lord", 69);
        for (int i = 1; i <= 5; i++)
            Place(2, "Torture " + i, 70 + i);
        for (int i = 1; i <= 13; i++)
            Place(10, "Ornament " + i, 75 + i);
        for (int i = 0; i < 3; i++)
            Buy(0);
        Send("wait 40");
        Assert.Equal(27, Progress.DoneTasks.Count);
        Assert.Equal(9, Progress.HellLevel);
        // The gate card's tortures' page shows them done.
        Gate();
        screen = Send("ui _TasksLeftButtons2");
        Assert.Contains("_TasksItems1/_TitleLabel: Torture 1", screen);
        Assert.Contains("_TasksItems1/_RewardLabel: 1", screen);

        // With 49 sinners the end goal opens, drawn among the nine, and is met by play.
        Send("console SpawnSims " + (49 - G.charsMgr.characters.Count), "wait 1");
        Assert.True(Progress.EndGoalActive);
        switch (Progress.EndGoalType)
        {
            case HellProgressEndGoalType.Build10Cafe:
                for (int x = 32; x > 23; x--)
                    Place(5, "Cafe", x);
                break;
            case HellProgressEndGoalType.Build25Deco:
                Place(10, "Pink statue", 32);
                for (int i = 14; i <= 24; i++)
                    Place(10, "Ornament " + i, 45 - i);
                break;
            case HellProgressEndGoalType.BuildAllTortures:
                Send("ui Research", "ui Cooking/button", "ui Research", "wait 3", "ui Research", "ui Pain/button", "ui Research", "wait 3");
                Place(2, "Rack", 31);
                for (int i = 6; i <= 18; i++)
                    Place(2, "Torture " + i, 35 - i);
                break;
            case HellProgressEndGoalType.BuildMarket5:
                for (int i = 0; i < 10 && BuildingAt(43, 50).TimesUpgraded < 5; i++)
                    Buy(2);
                break;
            default:
                // The resources collected over a game.
                var resource = new[] { ResourceType.SUFFERING, ResourceType.METAL, ResourceType.COAL, ResourceType.GREEN_CRYSTAL, ResourceType.BLUE_CRYSTALS };
                Send("console addResource 100000 " + resource[Progress.EndGoalType - HellProgressEndGoalType.CollectSuffering]);
                break;
        }
        Send("wait 20");
        Assert.True(Progress.EndGoalDone);

        screen = Send("key Escape", "wait 1", "ui QuitToMenu", "wait 1", "ui NewGame", "ui Architect");
        Assert.Contains("HeaderFinished: The prize is yours", screen);
        Assert.Contains("[button] Canvas/ArchitectModePopup/View/Prize/Video/WatchVideo", Send("ui TakePrize"));
    }
}
