using System.Globalization;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Tech = ZalvaTor.HellArchitect.ResearchModule.State;

/// <summary>
/// Research (a node is paid with green crystals, develops for its time and unlocks its building), the market (offers
/// bought with suffering raise its score and level) and artifacts (dug out of the rock, used at the altar for blue
/// crystals per second), played through typed input on the first scenario's start cave.
/// </summary>
public class ResearchMarketArtifactsTests : Play
{
    /// <summary>An input line at the screen point of map cell (x, y), seen through the game's camera.</summary>
    static string At(string input, int x, int y)
    {
        var camera = Camera.main;
        float pixelsPerCell = Screen.height / (2f * camera.orthographicSize);
        float px = Screen.width / 2f + (x + 0.5f - camera.transform.position.x) * pixelsPerCell;
        float py = Screen.height / 2f + (y + 0.5f - camera.transform.position.y) * pixelsPerCell;
        return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", input, px, py);
    }

    static string Market => At("click", 43, 50);
    static string Altar => At("click", 45, 50);
    static string Whiteboard => At("click", 56, 50);

    /// <summary>Digs cells (36..37, 50) left of the cave, into the golden scarab's block (buried at 35,52).</summary>
    static string[] DigToScarab() => new[] { "key D", At("mouse", 36, 50), "hold Mouse0", "frames 3", At("mouse", 37, 50), "frames 3", "release Mouse0" };

    static ArtifactsController Artifacts => G.ArtifactsController;

    /// <summary>The active button whose path ends with the given one.</summary>
    static Button Button(string pathEnd) => StandIn.AllGameObjects
        .Where(g => g.activeInHierarchy && g.GetComponent<Button>() && Path(g.transform).EndsWith("/" + pathEnd))
        .Select(g => g.GetComponent<Button>()).Single();

    static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

    static bool Reachable(string ui) => !Send("ui " + ui).StartsWith("No active UI object");

    [Fact]
    public void ResearchingATechPaysItsCrystalsDevelopsForItsTimeAndUnlocksItsBuilding()
    {
        NewGame();
        Send("key B", "ui Category4");
        Assert.False(Button("BuildSlot0/Build").interactable);

        Send("ui Research", "ui Cooking/button", "ui Research");
        Assert.Equal(Tech.DEVELOPING, Node("Cooking"));
        Assert.Equal(8, Res(ResourceType.GREEN_CRYSTAL));
        Send("wait 8");
        Assert.Equal(Tech.DEVELOPING, Node("Cooking"));
        Assert.Equal(Tech.LOCKED, Node("Art"));

        Send("wait 3");
        Assert.Equal(Tech.DEVELOPED, Node("Cooking"));
        Assert.Equal(Tech.RESERCHABLE, Node("Art"));
        Assert.Equal(Tech.RESERCHABLE, Node("Pain"));
        Assert.True(Button("BuildSlot0/Build").interactable);
    }

    [Fact]
    public void ALockedTechWaitsForItsPrerequisiteAndAResearchableOneForItsFullCost()
    {
        NewGame();
        Send("ui Research", "ui Art/button");
        Assert.Equal(Tech.LOCKED, Node("Art"));
        Assert.Equal(10, Res(ResourceType.GREEN_CRYSTAL));

        Send("console addResource -9 GREEN_CRYSTAL", "ui Cooking/button");
        Assert.Equal(Tech.RESERCHABLE, Node("Cooking"));
        Assert.Equal(1, Res(ResourceType.GREEN_CRYSTAL));

        Send("console addResource 1 GREEN_CRYSTAL", "ui Cooking/button");
        Assert.Equal(Tech.DEVELOPING, Node("Cooking"));
        Assert.Equal(0, Res(ResourceType.GREEN_CRYSTAL));
    }

    [Fact]
    public void WithoutAResearchBuildingTheResearchPanelStaysShut()
    {
        NewGame();
        Send("key X", Whiteboard, "key Alpha3", "wait 6", "key Alpha1");
        Assert.DoesNotContain(G.constrMgr.constructions, c => c.construct == Assets.Whiteboard);

        Send("key S", "ui Research");
        Assert.False(Reachable("Cooking/button"));
        Assert.Equal(Tech.RESERCHABLE, Node("Cooking"));
    }

    [Fact]
    public void BuyingAMarketOfferTradesSufferingForGoodsAndRaisesTheMarketLevel()
    {
        NewGame();
        // The hover button shows while the buy button is pointed at; a click on it buys.
        Assert.DoesNotContain("BuyButtonHover", Send(Market));
        Assert.Contains("[button] Canvas/Screen/HUD/SelectedInfoPanels/constructionPanel/MarketCard/_RegularOfferSlots0/BuyButton/BuyButtonHover",
            Send("hover _RegularOfferSlots0/BuyButton"));
        Assert.DoesNotContain("BuyButtonHover", Send("hover"));
        Send("hover _RegularOfferSlots0/BuyButton", "ui _RegularOfferSlots0/BuyButton/BuyButtonHover");

        Assert.Equal(30, Res(ResourceType.SUFFERING));
        Assert.Equal(30, Res(ResourceType.COAL));
        // 10 points on a level of 5: the market grows to level 1 and the 5 left over count there.
        Assert.Equal(1, G.marketController.Level);
        Assert.Equal(5, G.marketController.Score);
        Assert.Contains(G.constrMgr.constructions, c => c.construct.name == "Market2");
    }

    [Fact]
    public void WithoutTheSufferingAnOfferIsRefusedAndSpecialOffersStayLockedAtLevelZero()
    {
        NewGame();
        Send("console addResource -49 SUFFERING", Market);
        Assert.False(Button("_RegularOfferSlots0/BuyButton").interactable);

        Send("ui _RegularOfferSlots0/BuyButton");
        Assert.Equal(1, Res(ResourceType.SUFFERING));
        Assert.Equal(20, Res(ResourceType.COAL));
        Assert.Equal(0, G.marketController.Score);
        Assert.False(Reachable("_SpecialOfferSlots0/_RegularView/BuyButton"));
    }

    [Fact]
    public void ASpecialOfferIsBoughtOnceWithEnoughSufferingUntilTheOffersReload()
    {
        NewGame();
        Send(Market, "ui _RegularOfferSlots0/BuyButton");
        var market = G.marketController;
        var offer = market.Config.SpecialOffers[market.ActiveSpecialOffers[0]];

        Send("console addResource " + (offer.TotalCost - 31) + " SUFFERING", "ui _SpecialOfferSlots0/_RegularView/BuyButton");
        Assert.False(market.BoughtSpecialOffers[0]);
        Assert.Equal(offer.TotalCost - 1, Res(ResourceType.SUFFERING));

        float had = Res(offer.Resource);
        Send("console addResource 1 SUFFERING", "ui _SpecialOfferSlots0/_RegularView/BuyButton");
        Assert.True(market.BoughtSpecialOffers[0]);
        Assert.Equal(0, Res(ResourceType.SUFFERING));
        Assert.Equal(had + offer.Amount, Res(offer.Resource));
        Assert.Equal(5 + offer.Score, market.Score);
        Assert.False(Reachable("_SpecialOfferSlots0/_RegularView/BuyButton"));

        Send("key Alpha3", "wait 9", "key Alpha1");
        Assert.False(market.BoughtSpecialOffers[0]);
        Assert.True(Button("_SpecialOfferSlots0/_RegularView/BuyButton").interactable);
    }

    [Fact]
    public void ASpecialOfferThatLevelsTheMarketUpLeavesTheRerolledOffersUnbought()
    {
        NewGame();
        Send(Market, "ui _RegularOfferSlots0/BuyButton", "console addResource 200 SUFFERING", "ui _RegularOfferSlots0/BuyButton");
        var market = G.marketController;
        // 15 + 10 points pass level 1's 20: the purchase rerolls the offers for level 2.
        Send("ui _SpecialOfferSlots0/_RegularView/BuyButton");
        Assert.Equal(2, market.Level);
        Assert.DoesNotContain(true, market.BoughtSpecialOffers);
        Assert.True(Reachable("_SpecialOfferSlots0/_RegularView/BuyButton"));
    }

    [Fact]
    public void AnArtifactDugOutOfTheRockIsUsedAtTheAltarForBlueCrystals()
    {
        NewGame();
        Send(DigToScarab());
        Send("key Alpha3", "wait 30", "key Alpha1");
        var scarab = Artifacts.Artifacts.Single();
        Assert.Same(Assets.GoldenScarab, scarab.Data);

        // The use view (its slider and accept button) stays closed; the slot's own button uses the artifact.
        Assert.DoesNotContain("UseAcceptButton", Send("key S", Altar));
        Send("ui CardSlots0/UseButton1");
        Assert.Same(scarab, Artifacts.ActiveArtifact);
        Assert.Equal(40, Res(ResourceType.BLUE_CRYSTALS));
        Assert.Equal(2f, Artifacts.DigResourcesMultiplier);
    }

    [Fact]
    public void AnArtifactWorksForItsBoughtTimeOneAtATimeUntilItsDurabilityIsSpent()
    {
        NewGame();
        Send("console AddArtifact 1", "console AddArtifact 2", Altar, "ui CardSlots0/UseButton1");
        Assert.Equal(1, Artifacts.ActiveArtifact.DataID);
        Assert.Equal(40, Res(ResourceType.BLUE_CRYSTALS));
        Assert.False(Button("CardSlots1/UseButton1").interactable);

        Send("key Alpha3", "wait 16", "key Alpha1");
        Assert.Null(Artifacts.ActiveArtifact);
        Assert.Equal(1f, Artifacts.DigResourcesMultiplier);
        Assert.Equal(60f, Artifacts.Artifacts[0].RemainingTime);

        // The last minute costs 60 blue crystals; 40 are left.
        Send("ui CardSlots0/UseButton1");
        Assert.Null(Artifacts.ActiveArtifact);
        Assert.Equal(40, Res(ResourceType.BLUE_CRYSTALS));

        Send("console addResource 20 BLUE_CRYSTALS", "ui CardSlots0/UseButton1", "key Alpha3", "wait 16", "key Alpha1");
        Assert.Equal(new[] { 2 }, Artifacts.Artifacts.Select(a => a.DataID));
        Assert.Equal(0, Res(ResourceType.BLUE_CRYSTALS));
    }

    [Fact]
    public void AnArtifactsRockCannotBeDugUntilAnAltarStands()
    {
        NewGame();
        var scarabRock = G.mapInfo.map.grid[G.mapInfo.map.columnsCount * 36 + 50];
        Send("key X", Altar, "key Alpha3", "wait 6", "key Alpha1");
        Assert.False(Artifacts.Unlocked);
        Assert.False(scarabRock.isDiggable());

        // The pointer moves onto the spot (the build action follows its moves), then places a new altar there.
        Send("key B", "ui Category10", "ui BuildSlot1/Build", At("mouse", 46, 50), Altar, "key Alpha3", "wait 6", "key Alpha1");
        Assert.True(Artifacts.Unlocked);
        Assert.True(scarabRock.isDiggable());
    }
}
