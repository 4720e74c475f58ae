/*
 * Drives the game by typed commands through Send and checks both the screen text it returns and
 * the live objects reached through G. Each test starts fresh with Game.Start or NewGame, steps
 * through the menus by "ui" paths, and lets game time pass with "wait". The Tutorial helper is
 * shared by three tests and leaves the game at a tutorial's first objective. Amount reads a
 * resource before and after an action, so the checks rest on the change and not on the starting
 * stock.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// The tutorials and the prologue played to their ends, a task lost by its lose condition, the game over with every
/// sinner in limbo, the win screen of the console and the main menu's word on the prologue, by typed input.
/// </summary>
public class ScenarioContentTests : Play
{
    /// <summary>
    /// Reads the live stored value of one resource. Tests compare two readings, so the starting
    /// amounts of a scenario never matter.
    /// </summary>
    static float Amount(ResourceType type) => G.resourcesControl.resourceData.getValue(type);

    /// <summary>From the main menu into a tutorial ("Basic", "Intermediate", "Advanced"), past Bob's welcome.</summary>
    static string Tutorial(string level)
    {
        // Every test that uses this helper begins from a fresh start, so no state from an earlier
        // test leaks into the tutorial.
        Game.Start(dataDir);
        // The first wait lets the main menu come up. The wait after choosing the level lets the
        // loading screen finish, and Space leaves that screen.
        Send("wait 6", "ui NewGame", "ui Tutorial", $"ui {level}Tutorial", "wait 3", "key Space", "wait 1");
        // Answering the welcome dialogue is what shows the first objective, so the screen returned
        // here is where callers look for it.
        return Send("ui BobDialogue/Responses/Response", "wait 1");
    }

    [Fact]
    public void TheBasicTutorialEndsOnItsEndScreenWhoseRouteLeadsToThePrologueWhoseStatueIsRaisedToItsEnd()
    {
        // Opening any one sinner's card meets this objective, which counts to 1.
        Assert.Contains("Objective(Clone)/Label: Open a sinner's card [0/1]", Tutorial("Basic"));
        // On gives a sinner's screen point. The mouse is moved there before the click so that the
        // click lands on the sinner.
        string on = On(G.charsMgr.characters[0]);
        // Closing the card is where the next objective is expected.
        Assert.Contains("Objective(Clone)/Label: Dig out 10 dirt [0/10]", Send("mouse " + on, "click " + on, "ui _closeButtonSingleCard"));
        // Drags a dig selection along row 49 from cell 47 to cell 49. The frames between the moves
        // let the hold register before the release.
        Send("ui ActionPanel/Dig", "mouse " + At(47, 49), "hold Mouse0", "frames 3", "mouse " + At(49, 49), "frames 3", "release Mouse0");
        // Forty seconds gives the sinners time to dig the 10 dirt the objective needs.
        Send("wait 40");
        Assert.True(G.scenarioController.currentScenario.IsCompleted());
        Assert.Contains("ScenarioWinScreen/TutorialEnd/Window/Header: Tutorial completed", Send("screen"));

        // The end screen's button loads the prologue's intro scene first, before the scenario's
        // own scene.
        Send("ui TutorialEnd/Window/PlayPrologue");
        Assert.Equal("PrologueIntro", Scene);
        // The same wait, Space and wait steps as in Tutorial, which get past loading into the
        // scenario.
        Send("wait 6", "wait 3", "key Space", "wait 1");
        Assert.Equal("ScenarioData_Prolog", G.scenarioController.currentScenario.name);
        // The statue is looked up by its construction ID and must already stand in the prologue's
        // map before any task runs.
        var statue = G.constrMgr.getConstructionByID(Assets.Monument.constructionID);
        Assert.NotNull(statue);

        // Bob's word, then the task opens the statue's card, whose button pays its first phase; 30 s later it stands.
        string screen = Send("ui BobDialogue/Responses/Response", "wait 1");
        Assert.Contains("monumentPanel/visual/headerText: Monument", screen);
        Assert.Contains("Objective(Clone)/Label: Raise the statue [0/1]", screen);
        float dirt = Amount(ResourceType.DIRT);
        Send("ui monumentPanel/visual/startPauseButton");
        // Paying the first phase costs exactly 50 dirt. The precision of 0 decimals tolerates
        // float rounding.
        Assert.Equal(dirt - 50, Amount(ResourceType.DIRT), 0);
        // Thirty-one seconds gives a one-second margin over the 30 the phase takes.
        Send("wait 31");
        Assert.Equal(PrologScenarioFigureController.PrologState.FINISH, Object.FindObjectOfType<PrologScenarioFigureController>().prologState);
        // Raising the statue swaps the construct on the same construction object for the raised
        // monument asset.
        Assert.Same(Assets.RaisedMonument, statue.construct);
        Assert.True(G.scenarioController.currentScenario.IsCompleted());
        Assert.Contains("PrologueEnd/Window/Header: The prologue is over", Send("screen"));

        // Five seconds on (or Continue), its popup tells the prologue's end; Close puts it all away.
        screen = Send("wait 5");
        // After the five-second wait the popup has appeared without Continue being pressed.
        Assert.Contains("PrologueEndPopup/Animation/Title: <color=#84563E><font=\"RUBA SDF\">Prologue", screen);
        // Close hides the popup and the end window together, so no PrologueEnd path is left on
        // screen.
        Assert.DoesNotContain("PrologueEnd/", Send("ui PrologueEndPopup/Close", "wait 1"));
    }

    [Fact]
    public void TheIntermediateTutorialsTaskHandsOverBobsDirtWhenItStartsAndEndsWithAToilet()
    {
        Game.Start(dataDir);
        // Uses its own steps instead of Tutorial because the dirt has to be read before the
        // dialogue is answered; the task hands over its dirt when it starts.
        Send("wait 6", "ui NewGame", "ui Tutorial", "ui IntermediateTutorial", "wait 3", "key Space", "wait 1");
        float dirt = Amount(ResourceType.DIRT);
        Assert.Contains("Objective(Clone)/Label: Build a toilet [0/1]", Send("ui BobDialogue/Responses/Response", "wait 1"));
        // With a reading of 100 before the reply, exactly 150 is expected after it.
        Assert.Equal(dirt + 50, Amount(ResourceType.DIRT), 0);

        // F1 and the build slot pick the toilet. Moving the mouse to 0 0 first and then to cell
        // (47, 50) makes the placement follow the mouse. Escape leaves build mode, and 40 seconds
        // let the toilet be built.
        Send("key F1", "ui BuildSlot2/Build", "mouse 0 0", "mouse " + At(47, 50), "click " + At(47, 50), "key Escape", "wait 40");
        Assert.Contains("ScenarioWinScreen/TutorialEnd/Window/Header: Tutorial completed", Send("screen"));
    }

    [Fact]
    public void TheAdvancedTutorialsTaskIsLostWhenItsTimeRunsOutAndItsGameOverLeadsToTheMainMenu()
    {
        string screen = Tutorial("Advanced");
        // The lose condition shows its time left in the task's header.
        Assert.Contains("Category/Label: Against the clock [2:5", screen);
        // After 170 seconds, less than the 2:5x shown, the task is still running.
        Assert.DoesNotContain("GameOverScreen", Send("wait 170"));

        // 181 seconds in total passes the longest time that could have been shown, 2:59, which is
        // 179 seconds.
        screen = Send("wait 11");
        Assert.Contains("GameOverScreen/Header: Game over", screen);
        Assert.Contains("GameOverScreen/Reason: Time ran out before they suffered enough", screen);
        // Losing leaves the scenario uncompleted.
        Assert.False(G.scenarioController.currentScenario.IsCompleted());
        Send("ui GameOverScreen/MainMenu", "wait 1");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void WithEverySinnerInLimboTheGameIsOverAndItsScreenStartsAgain()
    {
        NewGame();
        // Works on a copy of the list, so sending sinners to limbo during the loop cannot disturb
        // the enumeration.
        foreach (var sinner in G.charsMgr.characters.ToList())
        {
            string on = On(sinner);
            // The right click opens the sinner's menu, and Execution1 sends the sinner to limbo.
            // Three seconds per sinner let each one finish before the next.
            Send("mouse " + on, "click " + on + " right", "ui Execution1", "wait 3");
        }
        Assert.All(G.charsMgr.characters, c => Assert.True(c.IsInLimbo));

        // The game-over check has two seconds to notice that no sinner is left.
        string screen = Send("wait 2");
        Assert.Contains("GameOverScreen/Reason: Every sinner is in limbo", screen);
        Assert.Contains("[button] Canvas/Screen/HUD/GameOverScreen/StartAgain", screen);
        // On game over the flag is set, time is paused, and there is no way to bring anyone back
        // from limbo.
        Assert.True(ZalvaTor.Utilities.GameOverController.GameOver);
        Assert.True(G.timeController.isPaused);
        Assert.False(G.charsMgr.canGetFromLimbo());

        // Starting again goes through the LoadMenu scene before a new game loads.
        Send("ui GameOverScreen/StartAgain");
        Assert.Equal("LoadMenu", Scene);
        Send("wait 3", "key Space", "wait 3");
        // The new game's three sinners are all out of limbo again.
        Assert.Equal(3, G.charsMgr.characters.Count(c => !c.IsInLimbo));
        Assert.DoesNotContain("GameOverScreen", Send("wait 2"));
        // The flag is static, so it has to be cleared by the restart, or the new game would still
        // count as over.
        Assert.False(ZalvaTor.Utilities.GameOverController.GameOver);
    }

    [Fact]
    public void TheConsolesShowWinScreenShowsTheTutorialsEndWhichClosesToKeepPlaying()
    {
        // Only the first objective is reached here, so the end screen below comes from the console
        // and not from finishing the tutorial.
        Tutorial("Basic");
        Assert.DoesNotContain("TutorialEnd", Send("screen"));
        Assert.Contains("TutorialEnd/Window/Header: Tutorial completed", Send("console ShowWinScreen"));
        // Closing the end screen keeps the player in the game scene instead of leaving it.
        Assert.DoesNotContain("TutorialEnd", Send("ui TutorialEnd/Window/Close", "wait 1"));
        Assert.Equal("HellArchitect_Dev", Scene);
    }

    [Fact]
    public void TheMainMenusPrologueCardShowsOnceARunAndTheScenarioChoiceTellsOfThePrologue()
    {
        Game.Start(dataDir);
        string screen = Send("wait 6");
        // The card shows on the first main menu of a run, after the six-second wait.
        Assert.Contains("PrologueCard/Text: New: the prologue, how Hell began. Find it among the scenarios.", screen);
        Assert.Contains("PrologueCard/Ok/Text: Got it", screen);
        Assert.True(Object.FindObjectOfType<PopupPrologueCardControl>().isActiveAndEnabled);
        Assert.DoesNotContain("PrologueCard", Send("ui PrologueCard/Ok", "wait 1"));

        screen = Send("ui NewGame", "ui Scenario", "ui PrologueInfo/Open");
        Assert.Contains("PrologueInfoPopup/Text: The prologue is a short chapter of its own; the full game goes on from there.", screen);
        // The full-version button shows only as an OpenURL line in the log.
        Assert.Contains("log: OpenURL: ", Send("ui PrologueInfoPopup/FullVersion"));
        Assert.DoesNotContain("PrologueInfoPopup", Send("ui PrologueInfoPopup/Close"));

        // Back in the menu later in the same run, the card stays away.
        Send("ui ScenarioTile", "ui Hell", "wait 3", "key Space", "wait 1", "key Escape", "ui QuitToMenu", "wait 1");
        Assert.Equal("MainMenu", Scene);
        Assert.DoesNotContain("PrologueCard", Send("screen"));
    }
}
