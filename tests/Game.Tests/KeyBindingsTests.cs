using Xunit;

/// <summary>
/// The key bindings, played by typed input: the action bar's hints show each action's default key. (The dig key,
/// Space's time switch and Home are played by the other tests.)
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
}
