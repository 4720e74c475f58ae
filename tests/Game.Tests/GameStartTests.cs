using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The start: from the intro through the main menu into a new game, by typed input as a player would.
/// </summary>
public class GameStartTests : System.IDisposable
{
    readonly string dataDir = Path.Combine(Path.GetTempPath(), "hell-tests-" + System.Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
        StandIn.Reset();
        Directory.Delete(dataDir, true);
    }

    [Fact]
    public void TheIntroLeadsThroughTheMainMenuIntoANewGame()
    {
        Game.Start(dataDir);
        Assert.Equal("Intro", SceneManager.GetActiveScene().name);

        Game.Send("wait 6");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);

        foreach (var line in new[] { "ui NewGame", "ui Scenario", "ui ScenarioTile", "ui Hell", "wait 3", "key Space", "wait 2" })
            Game.Send(line);

        Assert.Equal("HellArchitect_Dev", SceneManager.GetActiveScene().name);
        Assert.NotNull(GlobalDataContainer.It);
        Assert.DoesNotContain(StandIn.Log, l => l.Type == UnityEngine.LogType.Exception);
    }
}
