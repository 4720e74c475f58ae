/*
 * Plays the scenario's task flow, the random events and the debug console by typed commands and
 * checks the screen and game state. Scenario progress is read from CurrentScenarioElementId: 0 is
 * the first dig task, 1 is the dialogue that follows it, and 2 is the next task. Random events are
 * forced by setting the controller's Timer to its interval, or by polling until one is chosen.
 * Console tests check that commands change the game only when they parse, and that the game
 * scene's commands go away with the scene.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// The scenario's goals (the goals list on screen, the first goal done by digging, the end of the scenario), the random
/// events of the architect mode and the debug console, played by typed input.
/// </summary>
public class ScenarioEventsConsoleTests : Play
{
    /// <summary>The screen point of a map cell's centre: 100 pixels a cell, the screen's centre on the corner of cell (50, 50).</summary>

    static float Amount(ResourceType type) => G.resourcesControl.resourceData.getValue(type);

    [Fact]
    public void DiggingTwentyDirtCompletesTheFirstGoalAndTheScenarioMovesOnThroughBobsDialogue()
    {
        NewGame();
        var scenario = G.scenarioController.currentScenario;
        Assert.Contains("Goals/Task(Clone)/Objective(Clone)/Label: Dig out 20 dirt [0/20]", Send("screen"));

        // Six cells of soil under the cave's floor, left of the sinners.
        Send("key D", "mouse " + At(45, 49), "hold Mouse0", "frames 3", "mouse " + At(47, 48), "frames 3", "release Mouse0", "key Alpha3");
        // Polls one second at a time, up to 40, so the loop stops as soon as the scenario leaves
        // element 0.
        for (int i = 0; i < 40 && scenario.CurrentScenarioElementId == 0; i++)
            Send("wait 1");

        // Bob's word on it comes next; the scenario waits for the player's reply.
        Assert.Equal(1, scenario.CurrentScenarioElementId);
        string screen = Send("wait 2");
        Assert.Contains("BobDialogue/_content: Not bad for a start. Now feed them: research Cooking and build a kitchen.", screen);
        Assert.Contains("BobDialogue/BobName/Name: Bob", screen);
        // Two more seconds pass and the id has not moved, because the dialogue waits for a reply.
        Assert.Equal(1, scenario.CurrentScenarioElementId);

        // Answering the dialogue moves the scenario on to element 2, the kitchen task, and the dig
        // objective's row is removed.
        screen = Send("ui BobDialogue/Responses/Response", "wait 2");
        Assert.Equal(2, scenario.CurrentScenarioElementId);
        Assert.DoesNotContain("BobDialogue", screen);
        Assert.Contains("Category/Label: A proper meal", screen);
        Assert.Contains("Objective(Clone)/Label: Build a kitchen [0/1]", screen);
        Assert.DoesNotContain("Dig out 20 dirt", screen);
        // StandIn.Log is checked so that no exception was logged at any point during these steps.
        Assert.DoesNotContain(StandIn.Log, l => l.Type == UnityEngine.LogType.Exception);
    }

    [Fact]
    public void DirtSpentMeanwhileIsNoProgressLostOnTheDigGoal()
    {
        NewGame();
        // Removing 10 dirt still shows 0/20, so progress never goes below zero.
        Assert.Contains("Label: Dig out 20 dirt [0/20]", Send("console addResource -10 DIRT"));
        // Adding 15 then shows 15/20, not 5; the dirt spent earlier took no progress away.
        Assert.Contains("Label: Dig out 20 dirt [15/20]", Send("console addResource 15 DIRT"));
        Assert.Equal(0, G.scenarioController.currentScenario.CurrentScenarioElementId);

        // 15 plus 5 makes 20, which completes the goal and moves the scenario to element 1.
        Send("console addResource 5 DIRT");
        Assert.Equal(1, G.scenarioController.currentScenario.CurrentScenarioElementId);
    }

    [Fact]
    public void AFadedTaskViewGoesBackToThePoolAndShowsTheNextTask()
    {
        NewGame();
        var controller = G.scenarioController;
        var views = Object.FindObjectOfType<ScenarioTasksController>();

        // Right after EndTask the task's view is still on screen. It is gone two seconds later,
        // once it has faded.
        controller.EndTask(controller.currentTasks[0]);
        Assert.Contains("Label: Dig out 20 dirt [0/20]", Send("screen"));
        Assert.DoesNotContain("Task(Clone)", Send("wait 2"));

        // The pooled copy is inactive when it takes the next task: its rows are found and filled all the same.
        controller.StartTask(controller.currentScenario.elements.OfType<ScenarioTask>().Last());
        string screen = Send("wait 1");
        Assert.Contains("Goals/Header: Goals", screen);
        Assert.Contains("Task(Clone)/Category/Label: Make them suffer", screen);
        Assert.Contains("Task(Clone)/Objective(Clone)/Label: Collect 200 suffering [50/200]", screen);
        // Counts inactive children too, so the pooled view is included in the two.
        Assert.Equal(2, views.GetComponentsInChildren<ScenarioTaskView>(true).Length);
        Assert.DoesNotContain(StandIn.Log, l => l.Type == UnityEngine.LogType.Exception);
    }

    [Fact]
    public void ConcludingTheLastGoalEndsTheScenarioWithItsPopupAndLeadsToTheNextScenario()
    {
        NewGame();
        var scenario = G.scenarioController.currentScenario;
        ScenarioConfig finished = null;
        G.scenarioController.OnScenarioFinished += s => finished = s;
        // Jumps straight to the last task by its index among the elements.
        scenario.GoToScenarioElementWithId(scenario.elements.FindLastIndex(e => e is ScenarioTask));
        Assert.DoesNotContain("ScenarioEndPopUp/Window", Send("wait 1"));

        // With 50 suffering already counted toward the 200 goal, adding 150 reaches exactly 200.
        string screen = Send("console addResource 150 SUFFERING", "wait 1");

        Assert.True(scenario.IsCompleted());
        // The OnScenarioFinished handler attached above receives this same scenario.
        Assert.Same(scenario, finished);
        Assert.True(G.SteamAchievmentHandler.IsAchieved("ACH_COMPLETE_SCENARIO_1"));
        Assert.Contains("ScenarioEndPopUp/Window/_headerText: Scenario completed", screen);
        Assert.Contains("ScenarioEndPopUp/Window/_descriptionTitleText: <color=#84563E><font=\"RUBA SDF\">The First Circle", screen);
        // NextScenario loads the scenario's NextScenario in the same game scene.
        Send("ui NextScenario", "wait 3", "key Space", "wait 1");
        Assert.Equal("HellArchitect_Dev", Scene);
        Assert.Same(scenario.NextScenario, G.scenarioController.currentScenario);
    }

    [Fact]
    public void InTheArchitectModeAnEventPanelOpensAfterAWhileAndItsOptionGivesTheGift()
    {
        NewGame("Architect");
        var events = G.RandomEventCtrl;
        // The gift may be coal, metal or dirt, so the three are summed.
        float Gifts() => Amount(ResourceType.COAL) + Amount(ResourceType.METAL) + Amount(ResourceType.DIRT);
        float before = Gifts();

        // With no simple meals to trade the food trade cannot come; the gift can.
        Send("key Alpha3");
        // Polls up to 40 seconds until the controller has picked an event.
        for (int i = 0; i < 40 && !events.chosenRandomEvent; i++)
            Send("wait 1");
        string screen = Send("screen");
        Assert.Contains("RandomEventSingle/description: Someone left resources at the gate.", screen);
        Assert.Contains("[button] Canvas/Screen/HUD/RandomEvents/RandomEventSingle/OptionA", screen);
        // Nothing is given while the panel is open; the 20 comes only from OptionA.
        Assert.Equal(before, Gifts());

        screen = Send("ui RandomEventSingle/OptionA", "wait 1");
        Assert.Equal(before + 20, Gifts());
        Assert.True(events.isOver);
        Assert.DoesNotContain("RandomEventSingle", screen);
    }

    [Fact]
    public void OnlyOptionAOfTheFoodTradeMakesTheTrade()
    {
        NewGame("Architect");
        // With meals to trade either event may come; this sandbox's pool holds only the trade.
        SceneKit.Set(Assets.RandomEvents, ("randomEventsPool", new List<RandomEvent> { Assets.ChoiceEvent }));
        var events = G.RandomEventCtrl;
        Send("console addResource 100 SIMPLE_MEAL");

        // Setting Timer to the interval makes the event come within the next frames.
        events.Timer = events.timeBetweenEvents;
        Assert.Contains("RandomEventOption/description: A merchant offers 300 gloop for 100 simple meals.", Send("frames 2"));
        // OptionB declines the trade: the 100 meals stay and no gloop arrives.
        Send("ui RandomEventOption/OptionB", "wait 1");
        Assert.Equal(100, Amount(ResourceType.SIMPLE_MEAL));
        Assert.Equal(0, Amount(ResourceType.TASTELESS_GLOOP));

        events.Timer = events.timeBetweenEvents;
        // OptionA trades all 100 meals for 300 gloop.
        Send("frames 2", "ui RandomEventOption/OptionA", "wait 1");
        Assert.Equal(0, Amount(ResourceType.SIMPLE_MEAL));
        Assert.Equal(300, Amount(ResourceType.TASTELESS_GLOOP));
    }

    [Fact]
    public void RandomEventsComeOnlyInTheArchitectMode()
    {
        NewGame();
        var events = G.RandomEventCtrl;
        // Sets the timer to the interval as in the trade test, but in the plain mode.
        events.Timer = events.timeBetweenEvents;

        Assert.DoesNotContain("RandomEventSingle", Send("wait 1"));
        Assert.Null(events.chosenRandomEvent);
        // The timer has restarted below 2 seconds, yet no event was chosen.
        Assert.True(events.Timer < 2f);
    }

    [Fact]
    public void TheConsoleRunsAGameCommandWithItsArgumentsAndReportsUnknownCommandsAndWrongArguments()
    {
        NewGame();
        float coal = Amount(ResourceType.COAL);

        Assert.Contains("Ran addResource(50, COAL)", Send("console addResource 50 COAL"));
        Assert.Equal(coal + 50, Amount(ResourceType.COAL));
        Assert.Contains("Unknown command 'makeItRain'", Send("console makeItRain"));
        // The parse error names the argument and its expected type. Like the unknown command, it
        // runs nothing, and the coal is checked unchanged below.
        Assert.Contains("'lots' is not a Single for value", Send("console addResource lots COAL"));
        Assert.Contains("Wrong number of arguments", Send("console addResource 5"));
        Assert.Equal(coal + 50, Amount(ResourceType.COAL));
    }

    [Fact]
    public void TheGameScenesCommandsLeaveWithIt()
    {
        NewGame();
        Send("key Escape", "ui QuitToMenu", "wait 2");
        Assert.Equal("MainMenu", Scene);

        // The game scene's commands are unknown in the main menu and missing from its help.
        Assert.Contains("Unknown command 'addResource'", Send("console addResource 5 COAL"));
        Assert.DoesNotContain("addResource", Send("console help"));
        Assert.DoesNotContain(StandIn.Log, l => l.Type == UnityEngine.LogType.Exception);
    }
}
