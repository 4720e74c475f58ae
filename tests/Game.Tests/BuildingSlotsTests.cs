using System.Linq;
using Xunit;

/// <summary>
/// A work building's slots over its cycles, by typed input in the first scenario: the rack (tortures, F2; a victim
/// stays for two cycles of 10 s, then leaves) placed on cells 51..52, with the sinners Adam and Berta put in it.
/// </summary>
public class BuildingSlotsTests : Play
{
    static string[] Drag(Character sinner, int x, int y) =>
        new[] { "mouse " + On(sinner), "hold Mouse0", "wait 0.5", "mouse " + At(x, y), "frames 3", "release Mouse0" };

    static ConstructionObject.CharUsingConstruct SlotOf(ConstructionObject building, string sinner) =>
        Enumerable.Range(0, building.construct.maxCharsUsingObject).Select(building.getUserAtSlot)
            .FirstOrDefault(s => s.slotState != ConstructionObject.CharUsingConstruct.State.Empty && s.controller != null && s.controller.character == Sinner(sinner));

    [Fact]
    public void AVictimInTheSecondSlotLeavesAfterHisCyclesWhileTheFirstSlotIsEmpty()
    {
        NewGame();
        Send("console unlockAllResearch", "key F2", "ui BuildSlot0/Build", "mouse 0 0", "mouse " + At(51, 50), "click " + At(51, 50), "key Escape");
        Send("key Alpha3", "wait 8");
        var rack = BuildingAt(51, 50);
        Send(Drag(Sinner("Adam"), 51, 50));
        Send("wait 1");
        Send(Drag(Sinner("Berta"), 51, 50));
        Send("wait 1");
        Assert.Equal(1, rack.getUserSlotIndex(Sinner("Berta").stateController));

        // Adam is taken out from the card, so the first slot is empty while Berta works in the second.
        Send("mouse " + At(52, 51), "click " + At(52, 51), "ui TortureCard/_SimAddRemoveButtons0", "wait 1");
        Assert.Null(SlotOf(rack, "Adam"));
        Assert.Equal(ConstructionObject.CharUsingConstruct.State.Working, SlotOf(rack, "Berta").slotState);

        // Three more cycles: she leaves at her second (and may come back for two more), never staying for a third.
        Send("wait 8");
        Assert.InRange(SlotOf(rack, "Berta")?.cyclesCount ?? 0, 0, 2);
        Assert.DoesNotContain(UnityEngine.StandIn.Log, l => l.Type == UnityEngine.LogType.Exception);
    }
}
