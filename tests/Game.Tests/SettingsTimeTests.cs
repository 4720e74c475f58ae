/*
 * Checks that settings, research and saves take effect and last across a restart, and how the time
 * panel and pause act on the game. Each Game.Start on the same dataDir begins a new run that reads
 * what the previous run wrote there, which is how the restart tests work. Pause is toggled both by
 * the time panel's buttons and by the Space key. Quitting is checked through the stats file that
 * appears in dataDir.
 */
using System.IO;
using Host;
using UnityEngine;
using Xunit;
using Tech = ZalvaTor.HellArchitect.ResearchModule.State;

/// <summary>
/// The settings' hold on the game (the UI scale, the language), research and the pause menu's saves across a restart,
/// the time panel, pause holding production, and quitting, played through typed input.
/// </summary>
public class SettingsTimeTests : Play
{
    /// <summary>
    /// Mushroom stock stands in for production in the pause test.
    /// </summary>
    static float Food => G.resourcesControl.resourceData.getValue(ResourceType.MUSHROOMS);

    [Fact]
    public void TheUiScaleSliderScalesTheHud()
    {
        NewGame();
        Send("key Escape", "wait 1", "ui Options", "set UiScale 1.5");
        // The slider's value goes straight to the HUD's local scale and is compared to 3 decimals.
        Assert.Equal(1.5f, G.timeController.uiControl.transform.localScale.x, 3);
    }

    [Fact]
    public void PolishChangesTheMenusAndStaysAfterARestart()
    {
        Game.Start(dataDir);
        Send("wait 6", "ui Settings");
        // A language not among the options is refused and the valid choices are listed.
        Assert.Contains("the options are: 0 Polish, 1 English", Send("set Language French"));
        Assert.Contains("MainMenu/NewGame/Text: Nowa gra", Send("set Language Polish"));
        // Saving writes the settings to dataDir, where the next Game.Start reads them.
        Send("ui Panel/Save");

        Game.Start(dataDir);
        Assert.Contains("MainMenu/NewGame/Text: Nowa gra", Send("wait 6"));
        // The loading screen's tip, one of the table's, in Polish.
        string loading = Send("ui NewGame", "ui Scenario", "ui ScenarioTile", "ui Hell");
        // Passes if any one tip's Polish text is on the loading screen.
        Assert.Contains(Assets.Tips.fields.Values, f => loading.Contains("Canvas/Tip: " + f.GetTextForLanguage(Assets.Tips.languages["pl"])));
        // The HUD's overlay toggle, with its key's hint; then the basic tutorial's dialogue.
        Assert.Contains("Overlays/SimList/Text: Grzesznicy (tab)", Send("wait 3", "key Space", "wait 1"));
        string tutorial = Send("key Escape", "ui QuitToMenu", "wait 1", "ui NewGame", "ui Tutorial", "ui BasicTutorial", "wait 3", "key Space", "wait 1");
        Assert.Contains("BobDialogue/_content: Witaj w piekle. Ci grzesznicy są twoi: kliknij jednego, by zobaczyć jego kartę.", tutorial);
    }

    [Fact]
    public void ResearchIsKeptAcrossARestartAndLoad()
    {
        NewGame();
        // The second Research click closes the panel, and 12 seconds let Cooking develop.
        Send("ui Research", "ui Cooking/button", "ui Research", "wait 12");
        Assert.Equal(Tech.DEVELOPED, Node("Cooking"));
        SaveAs(0, "Cooked");

        Game.Start(dataDir);
        Send("wait 6", "ui LoadGame", "ui Slot1", "wait 3", "key Space", "wait 1");
        Assert.Equal(Tech.DEVELOPED, Node("Cooking"));
        Assert.Equal(Tech.RESERCHABLE, Node("Art"));
        // No "not found" line in the log means every saved research entry was matched on load.
        Assert.DoesNotContain(StandIn.Log, l => l.Message.Contains("not found"));
    }

    [Fact]
    public void ASaveIsDeletedFromThePauseMenu()
    {
        NewGame();
        SaveAs(0, "First");
        string screen = Send("key Escape", "wait 1", "ui Save");
        Assert.DoesNotContain("SaveSlot0/Empty", screen);

        Send("ui SaveSlot0/Delete", "ui YesOrNoDeleteSave/Yes");
        // The save file for slot 0 named First is s0_First.save, and deleting it removes it from
        // disk.
        Assert.False(File.Exists(Path.Combine(dataDir, "s0_First.save")));
        screen = Send("screen");
        Assert.Contains("SaveSlot0/Empty: Empty slot", screen);
        Assert.DoesNotContain("SaveSlot0/Delete", screen);
    }

    [Fact]
    public void TheTimePanelPausesAndFastForwards()
    {
        NewGame();
        // No key-binding info is on screen at the start of a game.
        Assert.DoesNotContain("bindInfoParent", Send("screen"));
        Send("ui pauseStateButton");
        Assert.True(G.timeController.isPaused);
        Send("ui fastForwardStateButton");
        Assert.False(G.timeController.isPaused);
        // Fast forward also unpauses and sets the time scale to the settings' double speed.
        Assert.Equal(Assets.Settings.forwardX2Speed, Time.timeScale);
    }

    [Fact]
    public void ProductionStandsStillWhilePaused()
    {
        NewGame();
        float food = Food;
        // Space pauses and 30 seconds pass with no change in the stock. The second Space unpauses,
        // and stock then rises.
        Send("key Space", "wait 30");
        Assert.Equal(food, Food);
        Send("key Space", "wait 30");
        Assert.True(Food > food);
    }

    [Fact]
    public void QuittingRunsTheQuitSequence()
    {
        NewGame();
        string stats = Path.Combine(dataDir, "steam_stats.json");
        // The stats file must not exist before quitting, so the file found afterwards comes from
        // the quit.
        Assert.False(File.Exists(stats));
        Send("quit");
        // The achievements handler stores the stats when it is destroyed on leaving.
        Assert.True(File.Exists(stats));
    }
}
