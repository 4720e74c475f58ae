using System.IO;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the game as a person would, through the start (Host.Game) and typed input lines, for the job tests.
/// Each test class that uses it derives from it, so every test starts clean and empties the data folder after it.
/// The folder is one per process, as a player has one (the game fixes some paths under it once).
/// </summary>
public abstract class Play : System.IDisposable
{
    protected static readonly string dataDir = Path.Combine(Path.GetTempPath(), "hell-tests-" + System.Environment.ProcessId);

    public virtual void Dispose()
    {
        StandIn.Reset();
        foreach (var file in Directory.Exists(dataDir) ? Directory.GetFiles(dataDir, "*", SearchOption.AllDirectories) : new string[0])
            File.Delete(file);
    }

    /// <summary>Runs the lines one after another and returns the screen after the last.</summary>
    protected static string Send(params string[] lines)
    {
        string screen = null;
        foreach (var line in lines)
            screen = Game.Send(line);
        return screen;
    }

    /// <summary>From the intro through the main menu to a new game: the first scenario, or "Architect" mode (the sandbox).</summary>
    protected void NewGame(string mode = "Scenario")
    {
        Game.Start(dataDir);
        Send("wait 6", "ui NewGame", "ui " + mode);
        Send(mode == "Scenario" ? "ui ScenarioTile" : "ui Play");
        Send("ui Hell", "wait 3", "key Space", "wait 1");
    }

    protected static string Scene => SceneManager.GetActiveScene().name;

    protected static GlobalDataContainer G => GlobalDataContainer.It;
}
