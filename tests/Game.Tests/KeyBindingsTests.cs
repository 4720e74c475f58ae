// Draft (h8): the generated-style input class routes each default key to its KeyBindingController callback.
// RunFrame() stands for the stand-in's one-frame call (h1's StandIn API, not final when this was drafted).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

public class KeyBindingsTests
{
    /// <summary>Records every IKeybindingsActions call as "Method:Phase".</summary>
    public class Recorder : DispatchProxy
    {
        public readonly List<string> Calls = new List<string>();

        protected override object Invoke(MethodInfo method, object[] args)
        {
            Calls.Add(method.Name + ":" + ((InputAction.CallbackContext)args[0]).phase);
            return null;
        }
    }

    static void RunFrame() => StandIn.RunFrame(1f / 60f);

    static (HellArchitect input, Recorder recorder) Setup()
    {
        var input = new HellArchitect();
        var actions = DispatchProxy.Create<HellArchitect.IKeybindingsActions, Recorder>();
        input.Keybindings.SetCallbacks(actions);
        input.Enable();
        return (input, (Recorder)(object)actions);
    }

    [Fact]
    public void PressingAndReleasingDigKeyStartsPerformsAndCancelsDig()
    {
        var (input, recorder) = Setup();
        StandInInput.SetKey(KeyCode.D, true);
        RunFrame();
        StandInInput.SetKey(KeyCode.D, false);
        RunFrame();
        Assert.Equal(new[] { "OnKeyBind_Dig:Started", "OnKeyBind_Dig:Performed", "OnKeyBind_Dig:Canceled" }, recorder.Calls);
        input.Disable();
    }

    [Fact]
    public void SpaceSwitchesTimeAndHomeCentresOnGate()
    {
        var (input, recorder) = Setup();
        StandInInput.SetKey(KeyCode.Space, true);
        StandInInput.SetKey(KeyCode.Home, true);
        RunFrame();
        Assert.Contains("OnKeyBind_Time_Switch:Started", recorder.Calls);
        Assert.Contains("OnCenterOnGate:Started", recorder.Calls);
        StandInInput.SetKey(KeyCode.Space, false);
        StandInInput.SetKey(KeyCode.Home, false);
        RunFrame();
        input.Disable();
    }

    [Fact]
    public void ClearedCallbacksReceiveNothing()
    {
        var (input, recorder) = Setup();
        input.Keybindings.SetCallbacks(null);
        StandInInput.SetKey(KeyCode.P, true);
        RunFrame();
        StandInInput.SetKey(KeyCode.P, false);
        RunFrame();
        Assert.Empty(recorder.Calls);
        input.Disable();
    }

    [Fact]
    public void HintsShowTheDefaultKeys()
    {
        var input = new HellArchitect();
        Assert.Equal("space", KeyBindingController.getBindingString(input.Keybindings.KeyBind_Time_Switch));
        Assert.Equal("s", input.Keybindings.KeyBind_Select.bindings[0].path[^1..]);
    }
}
