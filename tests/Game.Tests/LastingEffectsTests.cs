using Xunit;

/// <summary>
/// Effects that last a while and then end: an artifact in use at the altar (kept by a save) and the cookies fed to a
/// sinner (their work bonus ends with them), played through typed input on the first scenario's start cave.
/// </summary>
public class LastingEffectsTests : Play
{
    /// <summary>Drags the cookie of that sidebar slot onto the sinner and lets him eat it.</summary>
    static void Feed(int cookie, Character sinner) =>
        Send($"mouse 60 {440 - 40 * cookie}", "hold Mouse0", "frames 2", "mouse " + On(sinner), "frames 2", "release Mouse0", "wait 0.5");

    [Fact]
    public void AnArtifactInUseKeepsItsEffectWhenTheGameIsSavedAndLoaded()
    {
        NewGame();
        Send("console AddArtifact 1", "mouse " + At(45, 50), "click " + At(45, 50), "ui CardSlots0/UseButton1");
        Assert.Equal(2f, G.ArtifactsController.DigResourcesMultiplier);

        SaveAs(0, "Scarab");
        Send("key Escape", "wait 1", "ui Load", "ui LoadSlot0", "wait 3", "key Space", "wait 1");
        Assert.Equal(1, G.ArtifactsController.ActiveArtifact.DataID);
        Assert.Equal(2f, G.ArtifactsController.DigResourcesMultiplier);
        Assert.Equal(1.5f, G.ArtifactsController.DigSpeedMultiplier);
    }

    [Fact]
    public void CookiesFeedEachTimeAndTheirWorkBonusEndsWithThem()
    {
        NewGame();
        var cookies = UnityEngine.Object.FindObjectOfType<Cookies_UI_Panel>();
        cookies.cookiesCount[0] = 2;
        cookies.cookiesCount[2] = 1;
        Character adam = Sinner("Adam"), cyryl = Sinner("Cyryl");
        var hunger = adam.needsControl.getNeed(CharacterNeedType.HUNGER);
        hunger.currentNeedValue = 800f;

        Feed(0, adam);
        Feed(0, adam);
        Feed(2, cyryl);
        Assert.Equal(0, cookies.cookiesCount[0] + cookies.cookiesCount[2]);
        Assert.InRange(hunger.currentNeedValue, 550f, 570f);
        Assert.Equal(1.25f, adam.characterValuesSpeed.DiggingSinMultiplier);
        Assert.Equal(1.25f, cyryl.characterValuesSpeed.DiggingSinMultiplier);

        Send("key Alpha3", "wait 95", "key Alpha1");
        Assert.False(adam.isCookieEmitter[0] || cyryl.isCookieEmitter[2]);
        Assert.Equal(1f, adam.characterValuesSpeed.DiggingSinMultiplier);
        Assert.Equal(1f, cyryl.characterValuesSpeed.DiggingSinMultiplier);
    }
}
