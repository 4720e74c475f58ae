using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// The start: from the intro through the main menu into a new game, by typed input as a player would.
/// </summary>
public class GameStartTests : Play
{
    [Fact]
    public void TheIntroLeadsThroughTheMainMenuIntoANewGame()
    {
        Game.Start(dataDir);
        Assert.Equal("Intro", Scene);

        Send("wait 6");
        Assert.Equal("MainMenu", Scene);

        Send("ui NewGame", "ui Scenario", "ui ScenarioTile", "ui Hell", "wait 3", "key Space", "wait 2");

        Assert.Equal("HellArchitect_Dev", Scene);
        Assert.NotNull(G);
        Assert.DoesNotContain(StandIn.Log, l => l.Type == UnityEngine.LogType.Exception);
    }
}
