using System.IO;
using System.Linq;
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

    /// <summary>The screen point over the centre of cell (x, y): 100 pixels per cell, the screen's centre shows map point (50, 50).</summary>
    protected static string At(int x, int y) => $"{Screen.width / 2 + 100 * (x - 50) + 50} {Screen.height / 2 + 100 * (y - 50) + 50}";

    /// <summary>The screen point over the sinner (a little above his feet).</summary>
    protected static string On(Character sinner)
    {
        Vector3 p = sinner.transform.position;
        return $"{Screen.width / 2 + 100 * (p.x - 50)} {Screen.height / 2 + 100 * (p.y + 0.2f - 50)}";
    }

    protected static Character Sinner(string name) => G.charsMgr.characters.First(c => c.charParams.charName == name);
    protected static ConstructionObject BuildingAt(int x, int y) => G.constrMgr.getConstructionByPos(new Vector2(x, y));
    protected static GroundCellHolder Cell(int x, int y) => G.mapInfo.map.GetCellAt(x, y);
    protected static float Res(ResourceType type) => G.resourcesControl.resourceData.getValue(type);
    protected static ZalvaTor.HellArchitect.ResearchModule.State Node(string name) =>
        G.researchController.ResearchManager.NodeObjects.Find(n => n.Name == name).CurrentState;

    /// <summary>Saves the game from the pause menu in that slot under that name, and plays on.</summary>
    protected static void SaveAs(int slot, string name) =>
        Send("key Escape", "wait 1", "ui Save", "ui SaveSlot" + slot, "type SaveName " + name, "ui SaveApply", "ui Resume", "wait 1");
}
