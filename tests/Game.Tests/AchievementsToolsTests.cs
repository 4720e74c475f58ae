/*
 * Each test drives the game through Send with typed commands (keys, UI presses, clicks, waits,
 * console and menu lines) and then checks what play left behind: the stats file in dataDir, the
 * screen text Send returns, components found in the scene, and the texts in Assets.Texts.
 * Game.RecordOptions and Game.SteamTestKeys are static switches that must be set before NewGame to
 * take effect, and Dispose clears them. StandIn.Reset sits between the two games of a test, so the
 * second game starts fresh with the switch now set.
 */
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;

/// <summary>
/// Steam's achievements from play, the console's errors, the recording and Steam test keys of the start's options, the debug window and
/// the editor's localization tools run by the `menu` line, played by typed input.
/// </summary>
public class AchievementsToolsTests : Play
{
    /// <summary>
    /// Reads the file again on each use, so every assertion sees what the game has written by then.
    /// It throws if the file does not exist yet, which is why 208 checks for it first.
    /// </summary>
    static string SteamFile => File.ReadAllText(Path.Combine(dataDir, "steam_stats.json"));

    public override void Dispose()
    {
        // These static switches would otherwise carry over into the next test, since tests run one
        // after another.
        Game.RecordOptions = Game.SteamTestKeys = false;
        base.Dispose();
    }

    [Fact]
    public void ResearchingEveryTechOfTheArchitectModeUnlocksItsAchievementWhichSteamKeeps()
    {
        NewGame("Architect");
        Send("ui Research", "ui Cooking/button", "ui Research", "key Alpha3", "wait 3");
        // After only the Cooking research, the achievement is absent. It turns up only after Art
        // and Pain have been researched as well.
        Assert.DoesNotContain("ACH_RESEARCH_ALL_SANDBOX_TECH", File.Exists(Path.Combine(dataDir, "steam_stats.json")) ? SteamFile : "");
        Send("ui Research", "ui Art/button", "ui Research", "wait 3", "ui Research", "ui Pain/button", "ui Research", "wait 3");
        Assert.Contains("\"ACH_RESEARCH_ALL_SANDBOX_TECH\": true", SteamFile);
    }

    [Fact]
    public void TheLastOfTheThreeTutorialsFinishedAddsToItsStatAndUnlocksTheTutorialsAchievement()
    {
        // Steam keeps the stats of the two tutorials finished before.
        Directory.CreateDirectory(dataDir);
        // The file is written before Game.Start so the game loads it: two tutorial stats at 1,
        // with the intermediate one still missing.
        File.WriteAllText(Path.Combine(dataDir, "steam_stats.json"),
            "{\"intStats\": {\"STAT_TUTORIAL_COMPLETED\": 1, \"STAT_TUTORIAL_ADVANCED_COMPLETED\": 1}}");
        Game.Start(dataDir);
        Send("wait 6", "ui NewGame", "ui Tutorial", "ui IntermediateTutorial", "wait 3", "key Space", "wait 1", "ui BobDialogue/Responses/Response", "wait 1");
        Assert.DoesNotContain("ACH_COMPLETE_ALL_TUTORIALS", SteamFile);
        // Placing the building ends the tutorial's last task. The 40 s wait lets the game count
        // the stat and unlock the achievement.
        Send("key F1", "ui BuildSlot2/Build", "mouse 0 0", "mouse " + At(47, 50), "click " + At(47, 50), "key Escape", "wait 40");
        Assert.Contains("\"STAT_TUTORIAL_INTERMEDIATE_COMPLETED\": 1", SteamFile);
        Assert.Contains("\"ACH_COMPLETE_ALL_TUTORIALS\": true", SteamFile);
    }

    [Fact]
    public void ACommandThatThrowsIsShownAsAnError()
    {
        NewGame();
        // The console catches the exception and prints it as an ERROR line naming the exception
        // type. A command that succeeds prints a log line beginning with "Ran" instead.
        Assert.Contains("ERROR: AddArtifact(99) failed: NullReferenceException", Send("console AddArtifact 99"));
        Assert.Contains("log: Ran addResource(5, COAL)", Send("console addResource 5 COAL"));
    }

    [Fact]
    public void TheRecordingKeysWorkOnlyWithTheStartsRecordOption()
    {
        NewGame();
        int sinners = G.charsMgr.characters.Count;
        // Without the record option, Keypad3 does nothing, so the sinner count stays the same.
        Send("key Keypad3", "wait 1");
        Assert.Equal(sinners, G.charsMgr.characters.Count);

        StandIn.Reset();
        Game.RecordOptions = true;
        NewGame();
        Send("key Keypad3", "wait 1");
        // With the option set, the same key adds exactly one sinner.
        Assert.Equal(sinners + 1, G.charsMgr.characters.Count);
    }

    [Fact]
    public void TheDevelopersSteamKeysWorkOnlyWithTheStartsSteamTestOption()
    {
        NewGame();
        // The quit is sent so the game writes the stats file that the assertion reads.
        Send("key L", "quit");
        Assert.DoesNotContain("ACH_COLLECT_OVERALL_SUFFERING_666", SteamFile);

        StandIn.Reset();
        Game.SteamTestKeys = true;
        NewGame();
        Send("key L");
        Assert.Contains("\"ACH_COLLECT_OVERALL_SUFFERING_666\": true", SteamFile);
        // After F8 and quitting, the written file no longer holds the achievement that L had set.
        Send("key F8", "quit");
        Assert.DoesNotContain("ACH_COLLECT_OVERALL_SUFFERING_666", SteamFile);
    }

    [Fact]
    public void TheDebugWindowsSwitchesShowThePathFindingGridAndDrawAPath()
    {
        NewGame();
        var grid = G.aStarController.debugTilemap.tilemap.GetComponent<TilemapRenderer>();
        // The grid's renderer starts disabled, and the debug window lists its switch as off.
        Assert.False(grid.enabled);
        Assert.Contains("[toggle off] Canvas/Screen/HUD/DebugWindow/PathFindingWindow/ShowDebugGrid", Send("ui OpenDebugWindow"));
        Send("ui ShowDebugGrid");
        Assert.True(grid.enabled);
        Assert.True(G.mainSettings.pathFindingSettings.showDebugGrid);

        var drawer = Object.FindObjectOfType<DebugPathDrawer>();
        // The left click at 42 and the right click at 47 become the ends that the asserts read as
        // the path's first and last points. The middle click is sent last.
        Send("ui DrawPath", "click " + At(42, 50), "click " + At(47, 50) + " right", "click " + At(47, 50) + " middle");
        Assert.Equal(new Vector2(42, 50), drawer.pathArray.First());
        Assert.Equal(new Vector2(47, 50), drawer.pathArray.Last());
    }

    [Fact]
    public void ACsvExportOfTheTextsIsReadBackByTheImport()
    {
        Game.Start(dataDir);
        Send("wait 6");
        Assert.Contains("log: Ran LocalizationTools.exportCSV", Send("menu LocalizationTools CSV Export"));
        string file = Path.Combine(dataDir, "documentLocalization.csv");
        var lines = File.ReadAllLines(file);
        // The export may begin with a byte-order mark, so it is trimmed before comparing the
        // header.
        Assert.StartsWith("CategoryName,ItemName,WhereIsUsed,Polish,English", lines[0].TrimStart('\uFEFF'));
        int newGame = System.Array.FindIndex(lines, l => l.StartsWith("MainMenu,MainMenuNewGame,"));
        // Turns the field into a quoted one with a comma and doubled quotes. The import must
        // unquote it, so "A new, ""fresh"" game" reads back as: A new, "fresh" game.
        lines[newGame] = lines[newGame].Replace(",New game,", ",\"A new, \"\"fresh\"\" game\",");
        File.WriteAllLines(file, lines);

        Send("menu LocalizationTools CSV Importer");
        Assert.Equal("A new, \"fresh\" game", Assets.Texts.getByNameInCategory("MainMenuNewGame", "MainMenu").languages[1]);
        // Each line after the header is one text, so the count of all texts equals the line count
        // minus one.
        Assert.Equal(lines.Length - 1, Assets.Texts.datas.Sum(c => c.texts.Count));
    }

    [Fact]
    public void ADownloadFromTheSpreadsheetFillsTheTextsParser()
    {
        Game.Start(dataDir);
        Send("wait 6");
        // The parser holds no data until a download fills it.
        Assert.Null(Assets.Texts.parser.dataContainer);
        Send("menu GoogleSheetGlobalControl loadAll");
        var downloaded = Assets.Texts.parser.dataContainer;
        Assert.Equal(Assets.Texts.datas.Select(c => c.name), downloaded.Select(c => c.name));
        Assert.Equal("New game", downloaded.Single(c => c.name == "MainMenu").texts.Single(t => t.name == "MainMenuNewGame").languages[1]);
        Assert.False(ZalvaTor.SheetsHelper.busy);
    }

    [Fact]
    public void ADownloadFromTheSpreadsheetBringsBackTheSheetsTexts()
    {
        Game.Start(dataDir);
        Send("wait 6", "menu LocalizationTools CSV Export");
        string file = Path.Combine(dataDir, "documentLocalization.csv");
        // The edit is local only: after the import shows "Fresh game", the download puts the
        // sheet's "New game" back.
        File.WriteAllText(file, File.ReadAllText(file).Replace(",New game,", ",Fresh game,"));
        Send("menu LocalizationTools CSV Importer", "menu GoogleSheetGlobalControl loadAll");
        Assert.Equal("New game", Assets.Texts.getByNameInCategory("MainMenuNewGame", "MainMenu").languages[1]);
    }

    [Fact]
    public void ADownloadFromTheSpreadsheetSkipsTheRowsOfADocumentWhoseNameEndsInTheTexts()
    {
        Game.Start(dataDir);
        Send("wait 6");
        // The sheet lists first the rows of an older document, "OldGameTexts".
        GoogleSheetsForUnity.Drive.SetTable(new[] { "Document", "name", "texts" }, LocalizationTools.Sheet,
            "[{\"Document\":\"OldGameTexts arr0\",\"name\":\"Old\",\"texts\":[]},{\"Document\":\"GameTexts arr0\",\"name\":\"MainMenu\",\"texts\":[]}]");
        Send("menu GoogleSheetGlobalControl loadAll");
        Assert.Equal("MainMenu", Assets.Texts.parser.dataContainer.Single().name);
    }
}
