using Xunit;

/// <summary>
/// The goals list on screen while tasks end and start again: its header and the views that fade out.
/// </summary>
public class ScenarioGoalsListTests : Play
{
    [Fact]
    public void TheHeaderHidesOnceTheLastTaskHasFadedOut()
    {
        NewGame();
        var controller = G.scenarioController;
        Assert.Contains("Goals/Header: Goals", Send("screen"));

        controller.EndTask(controller.currentTasks[0]);
        string screen = Send("wait 2");
        Assert.DoesNotContain("Task(Clone)", screen);
        Assert.DoesNotContain("Goals/Header", screen);
    }

    [Fact]
    public void ATaskStartedAgainWhileItsViewWaitsToFadeKeepsItsView()
    {
        NewGame();
        var controller = G.scenarioController;
        var task = controller.currentTasks[0];

        controller.EndTask(task);
        Send("frames 3");
        controller.StartTask(task);
        string screen = Send("wait 2");
        Assert.Contains("Goals/Header: Goals", screen);
        Assert.Contains("Task(Clone)/Objective(Clone)/Label: Dig out 20 dirt [0/20]", screen);
    }
}
