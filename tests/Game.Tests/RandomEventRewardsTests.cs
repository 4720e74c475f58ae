/*
 * Builds random-event assets in code with SceneKit: a sequence that opens the single-option panel
 * and then runs the reward action, wrapped in a RandomEvent with no conditions and localized
 * texts. Start makes that event the pool's only entry and sets the controller's Timer to
 * timeBetweenEvents, so the event comes up within the next frames. Each test first uses up
 * everything the reward can pick. It then checks the description the panel shows, and that
 * choosing the option raises no exception.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using Xunit;

/// <summary>
/// The rewards of the architect mode's random events when nothing is left to pick from, played by typed input.
/// </summary>
public class RandomEventRewardsTests : Play
{
    /// <summary>An event on the single panel whose option gives the reward; its text names what the reward picked.</summary>
    static RandomEvent Gift(string name, ScenarioAction reward, string description)
    {
        var open = SceneKit.Asset<ScenarioActionOpenRandomEventPanel>(name + "Panel");
        SceneKit.Set(open, ("panelType", RandomEventUIPanel.RandomEventPanelType.SINGLE));
        var sequence = SceneKit.Asset<ScenarioElementSequence>(name + "Sequence");
        // The panel action runs first and the reward second.
        sequence.elements = new List<ScenarioElement> { open, reward };
        var e = SceneKit.Asset<RandomEvent>(name);
        SceneKit.Set(e, ("scenarioElement", sequence), ("conditions", new List<ScenarioCondition>()),
            ("localizedNameText", Assets.Loc("RandomEvents", name, name)),
            ("localizedDescription", Assets.Loc("RandomEvents", name + "Desc", description)),
            ("eventImage", SceneKit.BlankSprite), ("optionALocalizedText", Assets.Loc("RandomEvents", name + "A", "Accept")),
            ("optionBLocalizedText", Assets.Loc("RandomEvents", name + "B", "Refuse")));
        return e;
    }

    static void Start(RandomEvent e)
    {
        SceneKit.Set(Assets.RandomEvents, ("randomEventsPool", new List<RandomEvent> { e }));
        G.RandomEventCtrl.Timer = G.RandomEventCtrl.timeBetweenEvents;
    }

    [Fact]
    public void AnArtifactGiftWithEveryArtifactOwnedOpensAndClosesWithoutGivingOneTwice()
    {
        NewGame("Architect");
        var all = G.ArtifactsController.DataSO.GetArtifacts();
        // Every artifact is added through the console first, so the reward has none left to give.
        foreach (var artifact in all)
            Send("console AddArtifact " + artifact.ID);
        var events = G.RandomEventCtrl;

        Start(Gift("ArtifactGift", SceneKit.Asset<RandomEventAction_AddRandomArtifact>("ArtifactGiftReward"), "You found [ARTIFACT NAME]."));
        string screen = Send("frames 2");
        // With no artifact to pick, the name placeholder is replaced by nothing, leaving "You
        // found .".
        Assert.Contains("RandomEventSingle/description: You found .", screen);
        Assert.DoesNotContain("Exception", screen);

        screen = Send("ui RandomEventSingle/OptionA", "wait 1");
        Assert.DoesNotContain("Exception", screen);
        Assert.True(events.isOver);
        // The count still equals the number of artifacts, so none was given twice.
        Assert.Equal(all.Length, G.ArtifactsController.Artifacts.Count);
    }

    [Fact]
    public void ANewDecorationEventWhoseEveryDecorationIsBuiltAlreadyStillOpensAndSetsOne()
    {
        NewGame("Architect");
        // The first constructed building whose construct is a SpriteConstruction.
        var built = (SpriteConstruction)G.constrMgr.constructions.First(c => c.isConstructed() && c.construct is SpriteConstruction).construct;
        var reward = SceneKit.Asset<RandomEventAction_RunNewDeco>("NewDecoReward");
        // _Possible holds only that built decoration, and _Sprites one blank sprite to go with it,
        // so the reward can only pick a decoration already built.
        SceneKit.Set(reward, ("_Possible", new[] { built }), ("_Sprites", new[] { SceneKit.BlankSprite }));

        Start(Gift("NewDeco", reward, "Build [DECORATION NAME]."));
        string screen = Send("frames 2");
        Assert.Contains("RandomEventSingle/description: Build " + built.desc.buildingName.getText() + ".", screen);
        Assert.DoesNotContain("Exception", Send("ui RandomEventSingle/OptionA", "wait 1"));
        // The chosen decoration's ID is stored in the hell progress controller.
        Assert.Equal(built.constructionID, G.hellProgressController.RandomEventsNewDecoID);
    }
}
