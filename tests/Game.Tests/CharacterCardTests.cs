using Xunit;

/// <summary>The sinner's card by typed input: a click on a sinner opens it on its first page; its page buttons switch the pages.</summary>
public class CharacterCardTests : Play
{
    [Fact]
    public void TheCardShowsOnePageAtATimeAndItsButtonsSwitchThem()
    {
        NewGame();
        string on = On(Sinner("Adam"));
        string screen = Send("mouse " + on, "click " + on);
        Assert.Contains("characterPanel/basePanel/uiData0: Adam", screen);
        Assert.DoesNotContain("characterPanel/secondPanel2", screen);

        screen = Send("ui secondPanel_Button");
        Assert.Contains("characterPanel/secondPanel2/secondPanelSkillNames0: Cooking", screen);
        Assert.Contains("characterPanel/secondPanel2/secondPanelPrioLow0/secondPanelPrioLowLabels0: Low", screen);
        Assert.DoesNotContain("characterPanel/basePanel", screen);
        Assert.Contains("[button] Canvas/Screen/HUD/SelectedInfoPanels/characterPanel/_closeButtonSingleCard", screen);

        screen = Send("ui basePanel_Button");
        Assert.Contains("characterPanel/basePanel/uiData0: Adam", screen);
        Assert.DoesNotContain("characterPanel/secondPanel2", screen);
    }
}
