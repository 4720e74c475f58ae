/*
 * The tests put one ObjectsManager into a fresh GameSystem and join Recorder objects to it. Each
 * Recorder appends a line to one static log for every call it gets, and Calls filters that log by
 * the call's prefix so order can be asserted. StandIn.RunFrame advances one frame with the given
 * delta. The log is cleared between phases so each assert sees only that phase's calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The game loop's rules: GameSystem drives its ObjectsManagers, which init their BaseObjects in
/// the objects' order, init late joiners before they update, and stop game time while paused.
/// </summary>
public class CoreLoopTests : IDisposable
{
    /// <summary>A controller that writes each call it gets into the shared log.</summary>
    public class Recorder : BaseObject
    {
        /// <summary>
        /// Static, so all recorders write to one log; the constructor clears it because the list
        /// outlives each test instance.
        /// </summary>
        public static List<string> log = new List<string>();

        public override void init() => log.Add("init " + name);
        /// <summary>
        /// Writes "+" for a positive delta and "0" otherwise, so a paused frame's zero delta shows
        /// without comparing floats.
        /// </summary>
        public override void onUpdate(float delta) => log.Add("update " + name + " " + (delta > 0f ? "+" : "0"));
        public override void onFixedUpdate(float fixedDelta) => log.Add("fixed " + name);
        public override void onChangeState(GameSystem.GameState newState) => log.Add("state " + name + " " + newState);
    }

    readonly GameSystem system;
    readonly ObjectsManager manager;

    public CoreLoopTests()
    {
        StandIn.Reset();
        Recorder.log.Clear();
        system = new GameObject("System").AddComponent<GameSystem>();
        manager = ScriptableObject.CreateInstance<ObjectsManager>();
        system.managers.Add(manager);
    }

    public void Dispose() => StandIn.Reset();

    /// <summary>Makes a recorder that joins the manager when it wakes, as a scene object does.</summary>
    Recorder Add(string name, int order)
    {
        var go = new GameObject(name);
        // The object stays inactive while its manager and order are set, so activating it joins it
        // with both already in place.
        go.SetActive(false);
        var recorder = go.AddComponent<Recorder>();
        recorder.objectsManager = manager;
        recorder.order = order;
        go.SetActive(true);
        return recorder;
    }

    List<string> Calls(string kind) => Recorder.log.Where(l => l.StartsWith(kind)).ToList();

    [Fact]
    public void ObjectsAreInitedAndUpdatedInTheirOrderNotInTheOrderTheyJoined()
    {
        Add("Scenario", 2);
        Add("Map", 1);

        StandIn.RunFrame(0.1f);

        // Map (order 1) comes before Scenario (order 2) although Scenario was added first, and
        // every init precedes the first fixed update.
        Assert.Equal(new[] { "init Map", "init Scenario" }, Calls("init"));
        Assert.Equal(new[] { "update Map +", "update Scenario +" }, Calls("update"));
        Assert.Equal("fixed Map", Calls("fixed").First());
        Assert.True(Recorder.log.IndexOf("init Scenario") < Recorder.log.IndexOf("fixed Map"));
    }

    [Fact]
    public void AnObjectJoiningAfterTheStartIsInitedOnceBeforeItsFirstUpdate()
    {
        Add("Map", 1);
        StandIn.RunFrame(0.1f);
        Recorder.log.Clear();

        // Joins after the first frame; across the next two frames its init appears exactly once
        // and before both its update and its fixed update.
        Add("Sinner", 5);
        StandIn.RunFrame(0.1f);
        StandIn.RunFrame(0.1f);

        Assert.Equal(new[] { "init Sinner" }, Calls("init"));
        Assert.True(Recorder.log.IndexOf("init Sinner") < Recorder.log.IndexOf("update Sinner +"));
        Assert.True(Recorder.log.IndexOf("init Sinner") < Recorder.log.IndexOf("fixed Sinner"));
    }

    [Fact]
    public void APausedGameReachesEveryObjectAndStopsGameTimeUntilPlayResumes()
    {
        Add("Map", 1);
        Add("Timer", 2);
        StandIn.RunFrame(0.1f);
        Recorder.log.Clear();

        // changeState reaches every object in order at once; the next frame's updates get zero
        // delta and no fixed update runs.
        system.changeState(GameSystem.GameState.PAUSE);
        StandIn.RunFrame(0.1f);

        Assert.True(system.isPaused);
        Assert.Equal(new[] { "state Map PAUSE", "state Timer PAUSE" }, Calls("state"));
        Assert.Equal(new[] { "update Map 0", "update Timer 0" }, Calls("update"));
        Assert.Empty(Calls("fixed"));

        Recorder.log.Clear();
        system.changeState(GameSystem.GameState.PLAY);
        StandIn.RunFrame(0.1f);

        Assert.False(system.isPaused);
        Assert.Equal(new[] { "update Map +", "update Timer +" }, Calls("update"));
        Assert.NotEmpty(Calls("fixed"));
    }
}
