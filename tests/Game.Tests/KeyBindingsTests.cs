using UnityEngine;
using Xunit;

/// <summary>
/// The key bindings, played by typed input: the hints show each action's default key, and Home takes the camera back
/// over the start cave. (The dig key and Space's time switch are played by the other tests.)
/// </summary>
public class KeyBindingsTests : Play
{
    [Fact]
    public void TheHintsShowTheDefaultKeys()
    {
        NewGame();
        string screen = Send("screen");
        Assert.Contains("ActionPanel/Select/Text: Select (s)", screen);
        Assert.Contains("ActionPanel/Deconstruct/Text: Deconstruct (x)", screen);
    }

    [Fact]
    public void HomeTakesTheCameraBackOverTheStartCave()
    {
        NewGame();
        var camera = Camera.main.transform;
        Send("hold RightArrow", "wait 1", "release RightArrow");
        Assert.True(camera.position.x > 51f);
        Send("key Home", "wait 2");
        Assert.Equal(50f, camera.position.x, 1f);
        Assert.Equal(50f, camera.position.y, 1f);
    }
}
