using System.Linq;
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// The build panel's slots and arrows, the building cards (upgrade, limbo, devil, replacing a sinner), the sim list and
/// the mirror of the soul, played through typed input on the first scenario's start cave (floor row 50: market 42..44,
/// altar 45..46, mushroom farm 53..54, summoning circle 59..60; cells 47..52 are free).
/// </summary>
public class CardsTests : Play
{
    static string Click(int x, int y) => "click " + At(x, y);

    /// <summary>The sim list's rows that show, in the scene's order.</summary>
    static SimListSlot[] ShownRows() => StandIn.AllGameObjects.Select(g => g.GetComponent<SimListSlot>()).Where(s => s && s.gameObject.activeInHierarchy).ToArray();

    [Fact]
    public void TheResearchButtonOfABuildingStillToResearchOpensTheResearchPanel()
    {
        NewGame();
        string screen = Send("key B", "ui Category4");
        Assert.Contains("BuildSlot0/buildingName: Kitchen", screen);
        Assert.Contains("[button] Canvas/Screen/HUD/BuildingPanel/BuildingSlots/BuildSlot0/Build/Research", screen);

        screen = Send("ui BuildSlot0/Build/Research");
        Assert.Contains("[button] Canvas/Screen/HUD/ResearchPanel/ResearchPanelVisual/GraphPanel", screen);
        Assert.Contains("log: Kitchen", screen);
        Assert.DoesNotContain("BuildSlot0", screen);
    }

    [Fact]
    public void TheBuildPanelsArrowsPageToTheFifthBuildingWhichIsPlaced()
    {
        NewGame();
        string screen = Send("key F1");
        Assert.Contains("BuildSlot3/buildingName: Market", screen);
        Assert.DoesNotContain("Summoning circle", screen);

        screen = Send("ui downImage");
        Assert.Contains("BuildSlot0/buildingName: Summoning circle", screen);
        Assert.Contains("BuildingPanel/cardIndexText: 2", screen);
        // The empty slots show nothing of the page before, and no build button.
        Assert.DoesNotContain("BuildSlot1/", screen);
        Assert.StartsWith("No active UI object", Send("ui BuildSlot1/Build"));
        // The pointer on a building's picture shows its description, off it hides it.
        Assert.Contains("BuildSlot0/page2/buildingDesc: The summoning circle.", Send("hover BuildSlot0/buildingImage"));
        Assert.DoesNotContain("buildingDesc", Send("hover"));

        Send("ui BuildSlot0/Build", "mouse 0 0", "mouse " + At(47, 50), Click(47, 50), "key Escape");
        Assert.Same(Assets.SummoningCircle, BuildingAt(47, 50).construct);
        Assert.Contains("BuildSlot3/buildingName: Market", Send("key F1", "ui upImage"));
    }

    [Fact]
    public void AnUpgradeShowsOnTheCardsThatManageItAndUpgradesTheBuilding()
    {
        NewGame();
        // The market grows by its own score: its card shows no upgrade; nor does the canteen's, which has no next level.
        Assert.DoesNotContain("_UpgradeButton", Send(Click(43, 50)));
        Assert.DoesNotContain("_UpgradeButton", Send(Click(55, 50)));
        // The mushroom farm's next level costs 20 dirt and 5 coal.
        float dirt = G.resourcesControl.resourceData.getValue(ResourceType.DIRT), coal = G.resourcesControl.resourceData.getValue(ResourceType.COAL);
        Assert.Contains("[button] Canvas/Screen/HUD/SelectedInfoPanels/constructionPanel/ProductionCard/_UpgradeButton", Send(Click(45, 50), Click(53, 50)));
        Send("ui ProductionCard/_UpgradeButton");
        Assert.Same(Assets.MushroomFarm2, BuildingAt(53, 50).construct);
        Assert.Equal(2, BuildingAt(53, 50).TimesUpgraded);
        Assert.Equal(dirt - 20, G.resourcesControl.resourceData.getValue(ResourceType.DIRT));
        Assert.Equal(coal - 5, G.resourcesControl.resourceData.getValue(ResourceType.COAL));
    }

    [Fact]
    public void TheSimListShowsSixRowsAndMoreByItsScrollbarAndARowsMarkSwitchesASkillsPriority()
    {
        NewGame();
        Send("console SpawnSims 7", "wait 1", "ui Overlays/SimList", "wait 1");
        Assert.Equal(10, G.charsMgr.characters.Count);
        var top = ShownRows();
        // Six rows in view and two beyond it either way.
        Assert.Equal(8, top.Length);

        Assert.Contains("[scrollbar 0] Canvas/Screen/HUD/SimList/visualParent/scrollBar", Send("set scrollBar 0", "wait 0.2"));
        var bottom = ShownRows();
        Assert.Equal(8, bottom.Length);
        Assert.Equal(2, top.Except(bottom).Count());

        var row = bottom.First(r => r.GetComponentsInChildren<SimListSkillsSlot>()[0].prioLow[0].activeInHierarchy);
        var constructing = row.getAssignedValue().character.modifiers.getSkills().findSkillOfType(CharacterSkill.SkillType.CONSTRUCTING);
        Send("ui SimListSlot(Clone)/skillSlot/prioLow0");
        Assert.True(constructing.Prio);
        Assert.True(row.GetComponentsInChildren<SimListSkillsSlot>()[0].prioHigh[0].activeInHierarchy);
    }

    [Fact]
    public void ALimboSlotEmptiesWhenItsSinnerIsBoughtBack()
    {
        NewGame();
        string adam = On(Sinner("Adam"));
        Send("mouse " + adam, "click " + adam + " right", "ui Execution1", "wait 3");
        Send("key Alpha3", "ui Category10", "ui BuildSlot2/Build", "mouse 0 0", "mouse " + At(47, 50), Click(47, 50), "key Escape", "wait 20");
        Send("console addResource 500 SUFFERING", Click(47, 51), "ui cardSlots0/sinnerToBuyPage/limboBuySinnerButton", "wait 1");
        Assert.False(Sinner("Adam").IsInLimbo);
        float suffering = Res(ResourceType.SUFFERING);

        string screen = Send(Click(47, 51));
        Assert.DoesNotContain("cardSlots0/sinnerToBuyPage", screen);
        Assert.StartsWith("No active UI object", Send("ui cardSlots0/sinnerToBuyPage/limboBuySinnerButton"));
        Assert.Equal(suffering, Res(ResourceType.SUFFERING));
    }

    [Fact]
    public void ASinnerLostByHisSanityLeavesTheMirrorOfTheSoul()
    {
        NewGame();
        var mirror = G.charsMgr.mirrorOfTheSoulPanel;
        Assert.Equal(3, mirror.sinners.Count);
        var cyryl = Sinner("Cyryl");
        // All his needs but one are at their worst: his sanity runs out.
        foreach (var need in cyryl.needsControl.needs.Skip(1))
            need.currentNeedValue = 950f;
        Send("wait 5");
        Assert.False(cyryl.needsControl.isAllInCriticalState());
        // At no sanity he goes to limbo after the settings' time (30 s), at the game's highest speed.
        Send("key Alpha3");
        for (int i = 0; i < 20 && !cyryl.IsInLimbo; i++)
            Send("wait 2");
        Assert.True(cyryl.IsInLimbo);
        Assert.Equal(0f, cyryl.needsControl.SanityValue);
        Send("wait 3");
        var names = mirror.sinners.Select(s => s.GetComponent<Character>().charParams.charName).ToList();
        Assert.DoesNotContain("Cyryl", names);
        Assert.Contains("Adam", names);
        Assert.DoesNotContain(StandIn.Log, e => e.Type == UnityEngine.LogType.Exception);
    }

    [Fact]
    public void ASummonedDevilsCardCountsHisTimeDown()
    {
        NewGame();
        Send(Click(59, 50), "wait 1", "ui DevilSummonCard/CardSlots0/buyButton", "wait 0.2", "ui DevilSummonCard/CardSlots0/buyButton");
        Send("mouse " + At(58, 50), Click(58, 50), "wait 6");

        string screen = Send(Click(58, 50));
        Assert.Contains("DevilCard/nameTextSlot: ", screen);
        Assert.Contains("DevilCard/timeLeftText: Time left: <color=#aa0000>00:00:5", screen);
        Assert.Contains("DevilCard/timeLeftText: Time left: <color=#aa0000>00:00:4", Send("wait 10"));
    }

    [Fact]
    public void ASinnerIsGivenToTheImpForReplacingFromHisSimListRow()
    {
        NewGame();
        Send("console addResource 20 BLUE_CRYSTALS", "ui Overlays/SimList", "wait 1");
        // Locked until the hell progress perk of the imp is had.
        Assert.DoesNotContain("_ExchangeButton", Send("screen"));
        // The hell progress perk of the imp, bought with a talent.
        Send("console AddTalents 1", "console BuyPerk " + (int)HellProgressPerkName.ImpHRAssistant);
        float crystals = Res(ResourceType.BLUE_CRYSTALS);
        var sinner = ShownRows()[0].getAssignedValue().character;

        string screen = Send("wait 0.5", "ui SimListSlot(Clone)/_ExchangeButton");
        Assert.Contains("ReplaceSinnerCard/_OldSinnerLabel: " + sinner.charParams.charName, screen);
        Assert.Contains("ReplaceSinnerCard/Option1/_ButtonsDefaultLabels1: 10", screen);

        Send("ui Option1");
        screen = Send("ui Option1Hovered");
        Assert.Same(sinner, ReplaceSinnerCard.SelectedSinner);
        // Option 1 sets the imp's time, which then counts down by the second.
        Assert.InRange(G.hellProgressController.ImpHRTime, HellProgressController.ImpHRTimes[1] - 1, HellProgressController.ImpHRTimes[1]);
        Assert.Equal(crystals - 10, Res(ResourceType.BLUE_CRYSTALS));
        Assert.DoesNotContain("ReplaceSinnerCard", screen);
        Assert.DoesNotContain("[button] Canvas/Screen/HUD/SimList/visualParent/slotsContent/SimListSlot(Clone)/_ExchangeButton", screen);
    }
}
