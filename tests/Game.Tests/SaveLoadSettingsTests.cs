/*
 * Drives saving, loading and the settings panels only through typed input lines, then reads the
 * game's objects and the data folder to check what happened. A save test changes the game, records
 * it as the State string, saves with SaveAs, changes it again and loads, so equality shows the
 * load brought the save back. Settings tests call Game.Start again on the same data folder to act
 * as a restart and see what was kept. Play.Dispose empties the folder after each test, so no save
 * or settings file carries over from another test.
 */
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// Saving in a pause-menu slot and loading it back (pause menu, main menu's Continue), the rules of the slots, and the
/// settings panel of the main menu and the pause menu, whose changes apply at once and are kept in gameSettings.json.
/// </summary>
public class SaveLoadSettingsTests : Play
{
    static float Coal => G.resourcesControl.resourceData.getValue(ResourceType.COAL);

    /// <summary>
    /// Grid indices of the dug cells in index order, so two snapshots match only if exactly the
    /// same cells are dug.
    /// </summary>
    static int[] Dug => Enumerable.Range(0, G.mapInfo.map.grid.Length).Where(i => G.mapInfo.map.grid[i].digged).ToArray();

    /// <summary>
    /// The state of every research node in list order, so a change to any node shows in State.
    /// </summary>
    static string Research => string.Join(",", G.researchController.ResearchManager.NodeObjects.Select(n => n.CurrentState));

    /// <summary>What the game holds that a save keeps: map, resources, sinners, constructions, research.</summary>
    static string State => $"dug {string.Join(",", Dug)} coal {Coal} sinners {G.charsMgr.characters.Count} constructions {G.constrMgr.constructions.Count} research {Research}";

    /// <summary>Digs at once where the mouse clicks, adds coal and a sinner.</summary>
    static void ChangeTheGame(string click) =>
        Send("console SetDebugDig true", "key D", "click " + click, "key S", "console addResource 50 COAL", "console SpawnSim", "wait 1");

    /// <summary>Pause menu → Save → an empty slot → the name → Save, then back to the game.</summary>

    static void LoadFromPauseMenu(int slot) => Send("key Escape", "wait 1", "ui Load", "ui LoadSlot" + slot, "wait 3", "key Space", "wait 1");

    [Fact]
    public void AGameSavedInThePauseMenuComesBackWhenLoadedThere()
    {
        NewGame();
        // The argument is a screen point in pixels, not a map cell; later calls click 2210 790 so
        // that the second change digs a different spot from the first.
        ChangeTheGame("2210 590");
        // Unlocking all research makes the research part of State differ from a new game's, so the
        // load has to restore it as well.
        Send("console unlockAllResearch", "wait 1");
        string saved = State;
        SaveAs(0, "First");
        // A save made from slot 0 with the name First is written as s0_First.save.
        Assert.True(File.Exists(Path.Combine(dataDir, "s0_First.save")));

        ChangeTheGame("2210 790");
        // Without this check, the equality after loading would not show that anything was
        // restored.
        Assert.NotEqual(saved, State);

        LoadFromPauseMenu(0);
        Assert.Equal("HellArchitect_Dev", Scene);
        Assert.Equal(saved, State);
    }

    [Fact]
    public void ContinueInTheMainMenuIsOffWithoutSavesAndLoadsTheSaveAfterARestart()
    {
        NewGame();
        ChangeTheGame("2210 590");
        string saved = State;
        SaveAs(0, "First");

        // The file saved before the restart is what makes Continue appear in the main menu.
        Game.Start(dataDir);
        Assert.Contains("[button] Canvas/MainMenu/Continue", Send("wait 6"));
        Send("ui Continue", "wait 3", "key Space", "wait 1");
        Assert.Equal("HellArchitect_Dev", Scene);
        Assert.Equal(saved, State);

        File.Delete(Path.Combine(dataDir, "s0_First.save"));
        // The menu is entered again after the file is gone, and Continue must then be missing.
        Send("key Escape", "wait 1", "ui QuitToMenu", "wait 1");
        Assert.DoesNotContain("[button] Canvas/MainMenu/Continue", Send("wait 1"));
    }

    [Fact]
    public void OverwritingAUsedSlotAsksFirstAndReplacesTheOldSave()
    {
        NewGame();
        SaveAs(0, "First");
        // Taken after SaveAs so the panels of the pause menu's save menu can be read directly.
        var saveMenu = Object.FindObjectOfType<PauseMenuControl>().saveMenuControl;

        // A slot already in use opens the yes/no panel instead of the name input.
        Send("key Escape", "wait 1", "ui Save", "ui SaveSlot0");
        Assert.True(saveMenu.isYesNoPanelOn());
        Assert.False(saveMenu.isInputPanelOn());
        Send("ui SaveNo");
        Assert.False(saveMenu.isYesNoPanelOn() || saveMenu.isInputPanelOn());
        Assert.True(File.Exists(Path.Combine(dataDir, "s0_First.save")));

        Send("ui SaveSlot0", "ui SaveYes");
        // Saying yes opens the name input filled with the old save's name.
        Assert.Equal("First", saveMenu.inputPanel.inputNameField.text);
        Send("type SaveName Second", "ui SaveApply");
        // The name is part of the file name, so overwriting under a new name removes
        // s0_First.save.
        Assert.False(File.Exists(Path.Combine(dataDir, "s0_First.save")));
        Assert.True(File.Exists(Path.Combine(dataDir, "s0_Second.save")));
        Assert.Equal("Second", saveMenu.elements[0].nameSaveValue);
        Assert.False(saveMenu.elements[1].isUsed);
    }

    [Fact]
    public void AnEmptySlotOrADeletedSaveCannotBeLoaded()
    {
        NewGame();
        SaveAs(0, "First");
        ChangeTheGame("2210 590");
        string now = State;

        // Slot 1 was never used: the load does nothing and the game stays as it is.
        LoadFromPauseMenu(1);
        Assert.Equal("HellArchitect_Dev", Scene);
        Assert.Equal(now, State);

        // In the main menu's load panel, Slot1 is element 0, the slot saved as s0.
        Send("ui Resume", "key Escape", "wait 1", "ui QuitToMenu", "wait 1", "ui LoadGame", "ui Slot1/Delete");
        var load = Object.FindObjectOfType<MainMenuController>().loadPanel;
        Assert.True(load.checkIfElementToLoadExists(0));
        Send("ui YesOrNoDeleteSave/Yes", "wait 1");
        Assert.False(load.checkIfElementToLoadExists(0));
        Assert.False(File.Exists(Path.Combine(dataDir, "s0_First.save")));
        // Clicking the deleted slot leaves the main menu in place.
        Send("ui Slot1", "wait 3");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void ASaveHoldingATypeThatSavesDoNotHoldIsNeitherLoadedNorListed()
    {
        NewGame();
        ChangeTheGame("2210 590");
        string saved = State;
        SaveAs(0, "First");
        string path = Path.Combine(dataDir, "s0_First.save");
#pragma warning disable SYSLIB0011 // writes the save file with the formatter the game saves with
        var formatter = new BinaryFormatter();
#pragma warning restore SYSLIB0011
        GameData data;
        using (var file = File.OpenRead(path))
            data = (GameData)formatter.Deserialize(file);
        // Puts a System.Version into the first scenario data's values, a type a save does not
        // hold, then writes the file back with the same formatter.
        data.saveInfo.scenarioData.data[0].values.Add(new System.Version(1, 0));
        using (var file = File.Create(path))
            formatter.Serialize(file, data);

        LoadFromPauseMenu(0);
        // The load must not restore the recorded snapshot.
        Assert.NotEqual(saved, State);

        // With savesData.json gone, the restart has to find saves from the files; the changed save
        // is not listed, so Continue stays off.
        File.Delete(Path.Combine(dataDir, "savesData.json"));
        Game.Start(dataDir);
        Assert.DoesNotContain("[button] Canvas/MainMenu/Continue", Send("wait 6"));
    }

    [Fact]
    public void SavesKeptInPlayerPrefsLoadByTheirName()
    {
        NewGame();
        // Set during play, so the next save uses the prefs naming: the file is called by its name
        // alone, with no slot prefix.
        G.mainSettings.loadSavesFromPrefs = true;
        ChangeTheGame("2210 590");
        string saved = State;
        SaveAs(0, "Kept");
        Assert.True(File.Exists(Path.Combine(dataDir, "Kept.save")));

        ChangeTheGame("2210 790");
        LoadFromPauseMenu(0);
        Assert.Equal(saved, State);
    }

    [Fact]
    public void ASettingChangedInTheMainMenuAppliesAtOnceAndIsKeptAcrossARestart()
    {
        Game.Start(dataDir);
        Assert.Contains("SettingsPanel/Panel/Censored", Send("wait 6", "ui Settings"));
        Send("ui Censored");
        Assert.True(Assets.Settings.isCensored);
        // The panel's Save closes the settings panel.
        Assert.DoesNotContain("SettingsPanel/Panel", Send("ui Panel/Save"));

        Game.Start(dataDir);
        Send("wait 6");
        Assert.True(Assets.Settings.isCensored);
        Assert.Contains("[toggle on] Canvas/SettingsPanel/Panel/Censored", Send("ui Settings"));
    }

    [Fact]
    public void AVolumeSliderAndTheResolutionDropdownApplyAtOnceAndAreKeptAcrossARestart()
    {
        Game.Start(dataDir);
        Assert.Contains("[slider 0.5] Canvas/SettingsPanel/Panel/AudioVolume", Send("wait 6", "ui Settings"));
        // The slider's 0..1 is heard in decibels: 0.1 is -20 dB.
        Send("set AudioVolume 0.1");
        Assert.Equal(-20f, Assets.Audio.mainVolume, 3);
        // Dropdown index 2 is 1366 x 768 here; the screen width changes as soon as it is set,
        // before anything is saved.
        var third = Send("set Resolution 2");
        Assert.Equal(2, StandIn.AllGameObjects.First(g => g.name == "Resolution").GetComponent<UnityEngine.UI.Dropdown>().value);
        Assert.Contains("Resolution/Label: 1366 x 768 @", third);
        Assert.Equal(1366, Screen.width);
        Send("ui Panel/Save");

        Game.Start(dataDir);
        Send("wait 6");
        Assert.Equal(-20f, Assets.Audio.mainVolume, 3);
        Assert.Equal(1366, Screen.width);
        Assert.Contains("[slider 0.1] Canvas/SettingsPanel/Panel/AudioVolume", Send("ui Settings"));
    }

    [Fact]
    public void ClosingChangedSettingsAsksFirstAndNoDropsTheChanges()
    {
        NewGame();
        string settingsFile = Path.Combine(dataDir, "gameSettings.json");
        Assert.Contains("PausePanel/SettingsPanel/Panel/Censored", Send("key Escape", "wait 1", "ui Options"));
        Send("ui Censored");
        Assert.True(G.mainSettings.isCensored);
        // Escape with an unsaved change asks yes or no instead of closing the panel.
        Assert.Contains("YesOrNoSaveSettings/No", Send("key Escape"));
        Assert.DoesNotContain("PausePanel/SettingsPanel/Panel", Send("ui YesOrNoSaveSettings/No"));
        Assert.False(G.mainSettings.isCensored);
        // No gameSettings.json has been written yet in this test's folder, so its absence shows
        // that No wrote nothing.
        Assert.False(File.Exists(settingsFile));

        Send("ui Options", "ui Censored", "ui SettingsPanel/Panel/Save");
        Assert.True(G.mainSettings.isCensored);
        // The file's text after a save, used to check whether later choices rewrite it.
        string kept = File.ReadAllText(settingsFile);

        Send("ui Options", "ui Blood");
        Assert.True(G.mainSettings.isBloodCensored);
        Assert.Contains("YesOrNoSaveSettings/No", Send("key Escape"));
        Assert.DoesNotContain("PausePanel/SettingsPanel/Panel", Send("ui YesOrNoSaveSettings/No"));
        Assert.False(G.mainSettings.isBloodCensored);
        // No restores the earlier value and leaves the file untouched.
        Assert.Equal(kept, File.ReadAllText(settingsFile));

        Send("ui Options", "ui Blood", "key Escape", "ui YesOrNoSaveSettings/Yes");
        Assert.True(G.mainSettings.isBloodCensored);
        // Yes both keeps the change and writes it to the file.
        Assert.NotEqual(kept, File.ReadAllText(settingsFile));
    }
}
