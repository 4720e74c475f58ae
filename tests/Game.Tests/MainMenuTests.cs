/*
 * Drives the running game through text commands sent with Send and checks the screen text it
 * returns, the active scene and the main settings. A pause-menu save shows in the load list and
 * loads; a new career refuses a space-led name; an architect map offers its own save only; credits
 * toggle; the map editor's brush paints and clears cells. Each test starts from NewGame or from
 * Game.Start at the menu, waiting six seconds before its first menu command.
 */
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// The main menu's jobs: the load list with a slot for each of the pause menu's, the new career, the architect mode's own
/// maps, and the map editor, which the start opens by its scene's name.
/// </summary>
public class MainMenuTests : Play
{
    /// <summary>
    /// Escape opens the pause menu, whose QuitToMenu button returns to the main menu; the waits
    /// give each screen a second to appear.
    /// </summary>
    static void QuitToMenu() => Send("key Escape", "wait 1", "ui QuitToMenu", "wait 1");

    [Fact]
    public void TheLoadListShowsASaveInThePauseMenusLastSlotAndLoadsIt()
    {
        NewGame();
        SaveAs(4, "Fifth");
        QuitToMenu();
        string screen = Send("ui LoadGame");
        Assert.DoesNotContain("EXCEPTION", screen);
        // SaveAs takes a zero-based index and the panel names slots from one, so index 4 is Slot5
        // while Slot1 stays empty.
        Assert.Contains("Canvas/LoadGamePanel/Slot5/Name: Fifth", screen);
        Assert.Contains("Canvas/LoadGamePanel/Slot1/Empty: Empty slot", screen);

        // Every start of a game in these tests uses the same sequence: a three second wait, then
        // Space, then one more second.
        Send("ui Slot5", "wait 3", "key Space", "wait 1");
        Assert.Equal("HellArchitect_Dev", Scene);
        Assert.True(G.mainSettings.loadedGame);
    }

    [Fact]
    public void ANewCareerWantsANameNotBeginningWithASpaceThenStartsANewGame()
    {
        Game.Start(dataDir);
        Send("wait 6", "ui NewCareer");
        Assert.Contains("Canvas/NewCareerPanel/EmptyName: Give your Hell a name", Send("ui Apply"));
        // The two spaces make the typed name " Pit", which begins with a space, so Apply still
        // shows the hint and the scene stays MainMenu.
        Send("type HellName  Pit");
        Assert.Contains("Canvas/NewCareerPanel/EmptyName", Send("ui Apply"));
        Assert.Equal("MainMenu", Scene);

        // A valid name clears the hint as soon as it is typed, before Apply is pressed.
        Assert.DoesNotContain("Canvas/NewCareerPanel/EmptyName", Send("type HellName Pandemonium"));
        Send("ui Apply", "wait 3", "key Space", "wait 1");
        Assert.Equal("HellArchitect_Dev", Scene);
        Assert.False(G.mainSettings.loadedGame);
    }

    [Fact]
    public void AnArchitectMapsContinueResumesThatMapsSaveOnly()
    {
        NewGame();
        SaveAs(0, "Circle");
        QuitToMenu();
        // The new career's save in slot 0 gives no architect map a LastSave button.
        Assert.DoesNotContain("LastSave", Buttons(Send("ui NewGame", "ui Architect")));

        // Map2 is played and saved to slot 1, so only Map2 must gain LastSave.
        Send("ui Map2/Play", "ui Hell", "wait 3", "key Space", "wait 1");
        SaveAs(1, "Furnace");
        QuitToMenu();
        string buttons = Buttons(Send("ui NewGame", "ui Architect"));
        Assert.Contains("Map2/LastSave", buttons);
        Assert.DoesNotContain("Map1/LastSave", buttons);
        Assert.DoesNotContain("Map3/LastSave", buttons);

        Send("ui Map2/LastSave", "wait 3", "key Space", "wait 1");
        Assert.Equal("HellArchitect_Dev", Scene);
        Assert.True(G.mainSettings.loadedGame);
        Assert.Equal("ScenarioData_Sandbox", G.mainSettings.scenarioName);
    }

    [Fact]
    public void TheCreditsButtonShowsTheCreditsAndShutsThemAgain()
    {
        Game.Start(dataDir);
        Assert.Contains("Canvas/Credits/Panel/Header: Credits", Send("wait 6", "ui MainMenu/Credits"));
        // A second click on the same button closes the panel it opened.
        Assert.DoesNotContain("Canvas/Credits/Panel", Send("ui MainMenu/Credits"));
        Send("ui MainMenu/Credits");
        Assert.DoesNotContain("Canvas/Credits/Panel", Send("ui Credits/Panel/Close"));
        Assert.Contains("Canvas/Credits/Panel/Header: Credits", Send("ui MainMenu/Credits"));
    }

    [Fact]
    public void TheArrowKeysDoNotWinTheArchitectModesPrize()
    {
        Game.Start(dataDir);
        string screen = Send("wait 6", "ui NewGame", "ui Architect", "key RightArrow", "key RightArrow", "key RightArrow");
        Assert.Contains("HeaderNotFinished: Finish every map to win the prize", screen);
        Assert.DoesNotContain("[button] Canvas/ArchitectModePopup/View/TakePrize", screen);
    }

    /// <summary>The usable buttons on the screen, one a line.</summary>
    static string Buttons(string screen) => string.Join("\n", System.Array.FindAll(screen.Split('\n'), l => l.Contains("[button]")));

    [Fact]
    public void AStrokeOfTheMapEditorsBrushPaintsTheMapsCellsAndTheRightButtonEmptiesThem()
    {
        Game.Start(dataDir, "MapEditor");
        // The grid is indexed x * MapSize + y, so this reads row 52 at column x.
        GroundCellHolder Cell(int x) => Assets.Map.map.grid[x * Assets.MapSize + 52];
        // Cell 50 lies at the screen centre and each cell is 100 pixels, plus 50 to reach its
        // middle; x = 53 gives width/2 + 350 and height/2 + 250.
        string At(int x) => $"{Screen.width / 2 + 100 * (x - 50) + 50} {Screen.height / 2 + 100 * (52 - 50) + 50}";
        Assert.Equal(Assets.Empty, Cell(53).groundType);

        // The drag ends on 54, so cells 53 and 54 are painted and 55 stays empty; UpdateMap then
        // writes the brush's cells to the grid.
        Send("ui Coal", "mouse " + At(53), "hold Mouse0", "frames 3", "mouse " + At(54), "release Mouse0", "ui UpdateMap");
        foreach (int x in new[] { 53, 54 })
        {
            Assert.Equal(Assets.Soil, Cell(x).groundType);
            Assert.Equal(Assets.Coal, Cell(x).resource);
            Assert.Equal(Assets.Coal.workPointsToDig_Medium, Cell(x).digPoints);
        }
        Assert.Equal(Assets.Empty, Cell(55).groundType);

        Send("click " + At(53) + " right");
        Assert.Equal(Assets.Empty, Cell(53).groundType);
        Assert.Null(Cell(53).resource);
    }
}
