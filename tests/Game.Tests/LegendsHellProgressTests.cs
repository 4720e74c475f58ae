using System.Linq;
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// Legends (summoned at the Wall of Legends for their price, arriving by chance once the wall stands, acting with their
/// modifier) and the hell progress (tasks, levels, talents and perks at the gate's card), played through typed input.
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
}
