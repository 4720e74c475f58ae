using System.Linq;
using UnityEngine;
using Xunit;
using ZalvaTor.HellArchitect.Characters;

/// <summary>
/// The sinners and what they make, by typed input in the first scenario: sinners arriving, their needs and the provide
/// buildings that ease them, sanity, production, manufacture, torture and devils, with the rules these rest on.
/// The start cave's floor is row 50 (x 39..60): bar 39, bed 40, toilet 41, market 42..44, altar 45..46, mushroom farm
/// 53..54, canteen 55, whiteboard 56..57, summoning circle 59..60; the sinners Adam, Berta and Cyryl stand between.
/// </summary>
public class SinnersAndProductionTests : Play
{
    /// <summary>Picks the sinner up (the button held over it), carries it to the cell and lets it go there.</summary>
    static string[] Drag(Character sinner, int x, int y)
    {
        string on = On(sinner);
        return new[] { "mouse " + on, "hold Mouse0", "wait 0.5", "mouse " + At(x, y), "frames 3", "release Mouse0" };
    }

    /// <summary>A building from a category of the build panel (its key) and slot, placed on the cell.</summary>
    static void Place(string categoryKey, int slot, int x, int y) =>
        Send("key " + categoryKey, $"ui BuildSlot{slot}/Build", "mouse 0 0", "mouse " + At(x, y), "click " + At(x, y), "key Escape");

    static CharacterNeedObject Need(string sinner, CharacterNeedType type) => Sinner(sinner).needsControl.getNeed(type);
    static ConstructionObject.CharUsingConstruct.State SlotOf(ConstructionObject building, string sinner) =>
        Enumerable.Range(0, building.construct.maxCharsUsingObject).Select(building.getUserAtSlot)
            .FirstOrDefault(s => s.controller != null && s.controller.character == Sinner(sinner))?.slotState ?? ConstructionObject.CharUsingConstruct.State.Empty;

    /// <summary>
    /// The kitchen (refinement, F4; each cycle of 10 s turns 2 mushrooms into 2 meals) built on cells 47..48 by the
    /// sinners, who take the mushroom farm down meanwhile, so that only the kitchen changes the mushrooms. The first
    /// worker's cooking level scales the meals (0.5 a level); a sinner's levels are drawn when he comes, so each is made
    /// a cook of level 2, who makes just the 2 meals.
    /// </summary>
    static ConstructionObject BuildKitchen()
    {
        foreach (var sinner in G.charsMgr.characters)
            sinner.modifiers.Skills.findSkillOfType(CharacterSkill.SkillType.COOKING).SetSkillLevel(2);
        Send("console unlockAllResearch");
        Place("F4", 0, 47, 50);
        Send("ui ActionPanel/Deconstruct", "mouse " + At(53, 50), "click " + At(53, 50), "ui ActionPanel/Select", "wait 25");
        var kitchen = BuildingAt(47, 50);
        Assert.Equal(ConstructionObject.ConstructionStatus.WORKING, kitchen.status);
        Assert.Null(BuildingAt(53, 50));
        return kitchen;
    }

    /// <summary>The rack (tortures, F2; researched first, each cycle of 10 s gives 5 suffering and tires its victim) placed on cells 51..52.</summary>
    static void PlaceRack()
    {
        Send("console unlockAllResearch");
        Place("F2", 0, 51, 50);
    }

    [Fact]
    public void NewSinnersArriveWhenTheBoardsCountdownRunsOut()
    {
        NewGame();
        var instancer = G.charsInstancer;
        var first = G.charsMgr.characters.Select(c => c.charParams.charName).ToList();
        Assert.Equal(3, first.Count);
        Assert.Equal("Next sinner in", instancer.timerInfo.text);
        int left = Mathf.CeilToInt(instancer.currentTimeTarget - instancer.timer);
        Assert.InRange(left, 55, 90);

        Send("key Alpha3", $"wait {(left - 2) / 4f}");
        Assert.Equal(3, G.charsMgr.characters.Count);

        Send("wait 1");
        Assert.Equal(4, G.charsMgr.characters.Count);
        Assert.DoesNotContain(G.charsMgr.characters[3].charParams.charName, first);
        Assert.InRange(instancer.currentTimeTarget, 60f, 90f);
        Assert.True(instancer.timer < 5f);
    }

    [Fact]
    public void ASinnerWithACriticalNeedGoesToItsProvideBuildingWhichEasesItForItsResource()
    {
        NewGame();
        var bar = BuildingAt(39, 50);
        // A new sinner's needs stand still for its first 30 s (it is a star); then they change.
        Send("key Alpha3", "wait 8");
        Need("Berta", CharacterNeedType.THIRST).currentNeedValue = 850f;
        float water = Res(ResourceType.WATER);

        Send("wait 2");
        Assert.Equal(ConstructionObject.CharUsingConstruct.State.Working, SlotOf(bar, "Berta"));
        Assert.Same(bar, Sinner("Berta").stateController.CurrentConstruction);

        Send("wait 3");
        // Two cycles of 5 s at -20 a second, one water each; then the sinner leaves.
        Assert.InRange(Need("Berta", CharacterNeedType.THIRST).currentNeedValue, 650f, 670f);
        Assert.Equal(water - 2, Res(ResourceType.WATER));
        Assert.Equal(ConstructionObject.CharUsingConstruct.State.Empty, SlotOf(bar, "Berta"));
        Assert.Null(Sinner("Berta").stateController.CurrentConstruction);
    }

    [Fact]
    public void AClickOnASinnerOpensItsCardWhereItsSkillPrioritiesAreSetAndItsCloseButtonEndsTheSelection()
    {
        NewGame();
        var adam = Sinner("Adam");
        string on = On(adam);

        string screen = Send("mouse " + on, "click " + on);
        Assert.Same(adam, G.MapInteractionController.selection.getCurrentSelectionSingle().getCharacter());
        Assert.Contains("characterPanel/basePanel/uiData0: Adam", screen);
        Assert.Contains($"characterPanel/basePanel/hungerTextValue: {(int)Need("Adam", CharacterNeedType.HUNGER).currentNeedValue}/1000", screen);

        // The second page's first row is cooking: its low-priority mark turns it high.
        Assert.False(adam.modifiers.Skills.findSkillOfType(CharacterSkill.SkillType.COOKING).Prio);
        Send("ui secondPanel_Button", "ui secondPanelPrioLow0");
        Assert.True(adam.modifiers.Skills.findSkillOfType(CharacterSkill.SkillType.COOKING).Prio);

        screen = Send("ui _closeButtonSingleCard");
        Assert.Null(G.MapInteractionController.selection.getCurrentSelectionSingle());
        Assert.DoesNotContain("characterPanel", screen);
    }

    [Fact]
    public void TheSimListOpensFromItsToggleWithARowForEachSinner()
    {
        NewGame();
        Assert.DoesNotContain("SimListSlot", Send("screen"));
        string screen = Send("ui Overlays/SimList");
        foreach (var name in new[] { "Adam", "Berta", "Cyryl" })
            Assert.Contains("SimListSlot(Clone)/simName: " + name, screen);
        Assert.DoesNotContain("SimListSlot", Send("ui Overlays/SimList"));
    }

    [Fact]
    public void ARightClickOnASinnerOpensHisExecutionMenuWhoseChoiceSendsHimToLimboForEssence()
    {
        NewGame();
        var adam = Sinner("Adam");
        string on = On(adam);
        float essence = Res(ResourceType.ESSENCE);

        Assert.Contains("[button] ExecutionManager/_executionUI/Execution2", Send("mouse " + on, "click " + on + " right"));
        Assert.True(G.timeController.isPaused);
        // The better his needs are met, the more essence: the curve gives 100 for needs all at 0, none at their maximum.
        float met = adam.needsControl.needs.Sum(n => n.need.maxValue - (int)n.currentNeedValue) / (float)adam.needsControl.needs.Sum(n => n.need.maxValue);

        string screen = Send("ui Execution2", "wait 3");
        Assert.True(adam.IsInLimbo);
        Assert.Equal(2, G.charsMgr.characters.Count(c => !c.IsInLimbo));
        Assert.InRange(Res(ResourceType.ESSENCE) - essence, Mathf.Ceil(100 * met) - 1, Mathf.Ceil(100 * met));
        Assert.DoesNotContain("_executionUI", screen);
        Assert.False(G.timeController.isPaused);
    }

    /// <summary>Adam executed from his execution menu: he waits in limbo.</summary>
    static Character ExecuteAdam()
    {
        string on = On(Sinner("Adam"));
        Send("mouse " + on, "click " + on + " right", "ui Execution1", "wait 3");
        Assert.True(Sinner("Adam").IsInLimbo);
        return Sinner("Adam");
    }

    /// <summary>The limbo (decorations, its third slot) placed on cells 47..48 and built by the sinners.</summary>
    static ConstructionObject BuildLimbo()
    {
        Send("key Alpha3", "ui Category10", "ui BuildSlot2/Build", "mouse 0 0", "mouse " + At(47, 50), "click " + At(47, 50), "key Escape", "wait 20");
        Assert.Equal(ConstructionObject.ConstructionStatus.WORKING, BuildingAt(47, 50).status);
        return BuildingAt(47, 50);
    }

    [Fact]
    public void ASinnerInLimboIsBoughtBackFromTheLimbosCardForSuffering()
    {
        NewGame();
        var adam = ExecuteAdam();
        BuildLimbo();
        Send("console addResource 500 SUFFERING");
        float suffering = Res(ResourceType.SUFFERING);

        string screen = Send("mouse " + At(47, 51), "click " + At(47, 51));
        Assert.Contains("LimboCard/cardSlots0/sinnerToBuyPage/sinnerName: Adam", screen);
        Assert.Contains("LimboCard/cardSlots0/sinnerToBuyPage/limboBuySinnerButton/buyButtonCostText: 50", screen);
        Send("ui cardSlots0/sinnerToBuyPage/limboBuySinnerButton", "wait 1");
        Assert.False(adam.IsInLimbo);
        Assert.Equal(suffering - 50, Res(ResourceType.SUFFERING));
    }

    /// <summary>The sinner's row in the sim list (the list makes its rows anew when it reloads).</summary>
    static SimListSlot RowOf(Character sinner) =>
        StandIn.AllGameObjects.Select(g => g.GetComponent<SimListSlot>()).First(s => s && s.getAssignedValue()?.character == sinner);

    [Fact]
    public void TakingTheLimboDownLocksTheSimListsBuyBack()
    {
        NewGame();
        var adam = ExecuteAdam();
        BuildLimbo();
        Send("ui Overlays/SimList", "wait 1");
        Assert.True(RowOf(adam).limboButton.interactable);

        Send("ui ActionPanel/Deconstruct", "mouse " + At(47, 50), "click " + At(47, 50), "ui ActionPanel/Select", "wait 25");
        Assert.Null(BuildingAt(47, 50));
        Send("wait 1");
        Assert.False(RowOf(adam).limboButton.interactable);
    }

    [Fact]
    public void EachSinnerOfThePoolComesOnceBeforeAnyComesAgain()
    {
        NewGame();

        Send("console SpawnSims 5");
        var names = G.charsMgr.characters.Select(c => c.charParams.charName).ToList();
        Assert.Equal(8, names.Distinct().Count());

        Send("console SpawnSim");
        Assert.Equal(9, G.charsMgr.characters.Count);
        Assert.Contains(G.charsMgr.characters[8].charParams.charName, names);
    }

    [Fact]
    public void NeedsStandStillForANewSinnersFirst30SecondsThenRiseByTheirRatesAndTheSinnersSin()
    {
        NewGame();
        float[] adam = Sinner("Adam").needsControl.needs.Select(n => n.currentNeedValue).ToArray();

        Send("wait 10");
        Assert.Equal(adam, Sinner("Adam").needsControl.needs.Select(n => n.currentNeedValue));

        Send("key Alpha3", "wait 8");
        float[] adam0 = Sinner("Adam").needsControl.needs.Select(n => n.currentNeedValue).ToArray();
        float bertaHunger0 = Need("Berta", CharacterNeedType.HUNGER).currentNeedValue;
        Send("wait 10");
        float[] rise = Sinner("Adam").needsControl.needs.Select((n, i) => n.currentNeedValue - adam0[i]).ToArray();

        // Evacuation, hunger, thirst and tiredness rise 1.5, 1.2, 1.4 and 1 units in the same time; no building eases them.
        Assert.True(rise[3] > 10f);
        Assert.Equal(1.5f, rise[0] / rise[3], 2);
        Assert.Equal(1.2f, rise[1] / rise[3], 2);
        Assert.Equal(1.4f, rise[2] / rise[3], 2);
        // Berta's sin, gluttony, makes her get hungry at least twice as fast.
        Assert.True((Need("Berta", CharacterNeedType.HUNGER).currentNeedValue - bertaHunger0) / rise[1] >= 2f);
    }

    [Fact]
    public void ACriticalTirednessBlocksTheCommandsItsOwnListNames()
    {
        NewGame();
        G.mainSettings.onTirednessBlock = new[] { CommandType.BUILD };
        Need("Adam", CharacterNeedType.TIREDNESS).currentNeedValue = 950f;
        Send("frames 3");
        Assert.True(Sinner("Adam").modifiers.hasActiveModifier(G.mainSettings.modifiersData.buildBlocked));
    }

    [Fact]
    public void AProvideBuildingWithoutItsResourceKeepsTheSinnerWaitingUntilItComes()
    {
        NewGame();
        var bar = BuildingAt(39, 50);
        Send("key Alpha3", "wait 8", "console clearResources");
        Assert.Equal(ConstructionObject.BuildingProductionState.NO_WORKERS_AND_RESOURCES, bar.ProductionState);
        Need("Berta", CharacterNeedType.THIRST).currentNeedValue = 850f;

        Send("wait 5");
        Assert.Equal(ConstructionObject.CharUsingConstruct.State.WaitingForResources, SlotOf(bar, "Berta"));
        Assert.Equal(ConstructionObject.BuildingProductionState.NO_WORKERS_AND_RESOURCES, bar.ProductionState);
        // Unprovided, the need keeps rising.
        Assert.True(Need("Berta", CharacterNeedType.THIRST).currentNeedValue > 855f);

        Send("console addResource 5 WATER", "wait 5");
        Assert.True(Need("Berta", CharacterNeedType.THIRST).currentNeedValue < 700f);
        Assert.Equal(3f, Res(ResourceType.WATER));
    }

    [Fact]
    public void SanityRisesWhileNeedsAreMetAndASinnerThatLostItIsNotPutToTorture()
    {
        NewGame();
        PlaceRack();
        foreach (var need in Sinner("Cyryl").needsControl.needs)
            need.currentNeedValue = 950f;
        float adam = Sinner("Adam").needsControl.SanityValue, cyryl = Sinner("Cyryl").needsControl.SanityValue;

        Send("wait 5");
        Assert.True(Sinner("Adam").needsControl.SanityValue > adam + 20f);
        Assert.True(Sinner("Cyryl").needsControl.SanityValue < cyryl - 50f);

        Send("key Alpha3", "wait 5");
        var rack = BuildingAt(51, 50);
        Assert.Equal(ConstructionObject.ConstructionStatus.WORKING, rack.status);
        Assert.True(Sinner("Cyryl").needsControl.isWorkingBlockedByNeeds());
        Assert.False(Sinner("Adam").needsControl.isWorkingBlockedByNeeds());

        Send(Drag(Sinner("Cyryl"), 51, 50));
        Send("wait 1");
        Assert.Equal(ConstructionObject.CharUsingConstruct.State.Empty, SlotOf(rack, "Cyryl"));
        Send(Drag(Sinner("Adam"), 51, 50));
        Send("wait 2");
        Assert.Equal(ConstructionObject.CharUsingConstruct.State.Working, SlotOf(rack, "Adam"));
    }

    [Fact]
    public void AProductionBuildingMakesItsResourceEachCycleWithoutInputs()
    {
        NewGame();
        var farm = BuildingAt(53, 50);
        Assert.Equal(ConstructionObject.BuildingProductionState.IN_CYCLE, farm.ProductionState);
        float mushrooms = Res(ResourceType.MUSHROOMS);

        Send($"wait {10f - farm.CycleTimer + 0.5f}");
        Assert.Equal(mushrooms + 5, Res(ResourceType.MUSHROOMS));
        Send("wait 10");
        Assert.Equal(mushrooms + 10, Res(ResourceType.MUSHROOMS));
        Assert.Equal(ConstructionObject.BuildingProductionState.IN_CYCLE, farm.ProductionState);
    }

    [Fact]
    public void AManufactureWithAWorkerTurnsIngredientsIntoProducts()
    {
        NewGame();
        var kitchen = BuildKitchen();
        Assert.Equal(ConstructionObject.BuildingProductionState.NO_WORKERS, kitchen.ProductionState);
        float mushrooms = Res(ResourceType.MUSHROOMS);

        Send(Drag(Sinner("Cyryl"), 47, 50));
        Send("wait 5");
        Assert.Equal(ConstructionObject.CharUsingConstruct.State.Working, SlotOf(kitchen, "Cyryl"));
        Assert.Equal(ConstructionObject.BuildingProductionState.IN_CYCLE, kitchen.ProductionState);
        // The ingredients are taken when a cycle starts, the products given when it ends.
        Assert.Equal(mushrooms - 2, Res(ResourceType.MUSHROOMS));
        Assert.Equal(0f, Res(ResourceType.SIMPLE_MEAL));

        Send($"wait {10f - kitchen.CycleTimer + 0.5f}");
        Assert.Equal(2f, Res(ResourceType.SIMPLE_MEAL));
        Assert.Equal(mushrooms - 4, Res(ResourceType.MUSHROOMS));
    }

    [Fact]
    public void AManufactureWaitsForAWorkerAndItsIngredientsAndItsStateSaysWhichIsMissing()
    {
        NewGame();
        var kitchen = BuildKitchen();
        float mushrooms = Res(ResourceType.MUSHROOMS);
        Send("wait 12");
        Assert.Equal(ConstructionObject.BuildingProductionState.NO_WORKERS, kitchen.ProductionState);
        Assert.Equal(mushrooms, Res(ResourceType.MUSHROOMS));

        Send("console clearResources");
        Assert.Equal(ConstructionObject.BuildingProductionState.NO_WORKERS_AND_RESOURCES, kitchen.ProductionState);
        // A sinner put into it without ingredients waits for them.
        Send(Drag(Sinner("Cyryl"), 47, 50));
        Send("wait 10");
        Assert.Equal(ConstructionObject.CharUsingConstruct.State.WaitingForResources, SlotOf(kitchen, "Cyryl"));
        Assert.Equal(ConstructionObject.BuildingProductionState.NO_WORKERS_AND_RESOURCES, kitchen.ProductionState);

        // Enough for one cycle: the sinner comes back to work, and after the cycle waits again.
        Send("console addResource 2 MUSHROOMS", "wait 5");
        Assert.Equal(ConstructionObject.CharUsingConstruct.State.Working, SlotOf(kitchen, "Cyryl"));
        Assert.Equal(ConstructionObject.BuildingProductionState.IN_CYCLE, kitchen.ProductionState);
        Assert.Equal(0f, Res(ResourceType.MUSHROOMS));
        Send("wait 10");
        Assert.Equal(2f, Res(ResourceType.SIMPLE_MEAL));
        Assert.Equal(ConstructionObject.CharUsingConstruct.State.WaitingForResources, SlotOf(kitchen, "Cyryl"));
        Assert.Equal(ConstructionObject.BuildingProductionState.NO_WORKERS_AND_RESOURCES, kitchen.ProductionState);
    }

    [Fact]
    public void TwoWorkersMakeAManufacturesCycleTwiceAsShort()
    {
        NewGame();
        var kitchen = BuildKitchen();
        Send(Drag(Sinner("Cyryl"), 47, 50));
        Send(Drag(Sinner("Berta"), 48, 50));
        Send("wait 4");
        Assert.Equal(ConstructionObject.CharUsingConstruct.State.Working, SlotOf(kitchen, "Cyryl"));
        Assert.Equal(ConstructionObject.CharUsingConstruct.State.Working, SlotOf(kitchen, "Berta"));
        float meals = Res(ResourceType.SIMPLE_MEAL);

        // A cycle of 10 s ends once 5 s have run with two at work.
        Send($"wait {5f - kitchen.CycleTimer + 0.3f}");
        Assert.Equal(meals + 2, Res(ResourceType.SIMPLE_MEAL));
    }

    [Fact]
    public void ATortureMakesSufferingOnlyWithASinnerInItAndTiresHim()
    {
        NewGame();
        PlaceRack();
        Send("key Alpha3", "wait 8");
        var rack = BuildingAt(51, 50);
        Assert.Equal(ConstructionObject.ConstructionStatus.WORKING, rack.status);
        Assert.Equal(ConstructionObject.BuildingProductionState.NO_WORKERS, rack.ProductionState);
        float suffering = Res(ResourceType.SUFFERING);

        Send(Drag(Sinner("Adam"), 51, 50));
        Send("wait 1");
        Assert.Equal(ConstructionObject.CharUsingConstruct.State.Working, SlotOf(rack, "Adam"));
        Assert.Equal(ConstructionObject.BuildingProductionState.IN_CYCLE, rack.ProductionState);
        Assert.Equal(suffering, Res(ResourceType.SUFFERING));
        float tiredness = Need("Adam", CharacterNeedType.TIREDNESS).currentNeedValue;

        Send($"wait {(10f - rack.CycleTimer) / 4f + 0.2f}");
        Assert.True(Res(ResourceType.SUFFERING) >= suffering + 5);
        // The rack tires its victim 2 a second over its 10 s cycle (and the need rises by itself meanwhile).
        Assert.InRange(Need("Adam", CharacterNeedType.TIREDNESS).currentNeedValue - tiredness, 20f, 30f);
    }

    [Fact]
    public void AWorkBuildingsCardShowsItsSinnerWhomItsSlotButtonTakesOut()
    {
        NewGame();
        PlaceRack();
        Send("key Alpha3", "wait 8");
        var rack = BuildingAt(51, 50);
        Send(Drag(Sinner("Adam"), 51, 50));
        Send("wait 1");
        Assert.Equal(ConstructionObject.BuildingProductionState.IN_CYCLE, rack.ProductionState);

        string screen = Send("mouse " + At(52, 51), "click " + At(52, 51));
        Assert.Contains("TortureCard/_Name: Rack", screen);
        Assert.Contains("TortureCard/_SimNames0: Adam", screen);

        Send("ui TortureCard/_SimAddRemoveButtons0", "wait 1");
        Assert.Equal(ConstructionObject.CharUsingConstruct.State.Empty, SlotOf(rack, "Adam"));
        Assert.Null(Sinner("Adam").stateController.CurrentConstruction);
        Assert.Equal(ConstructionObject.BuildingProductionState.NO_WORKERS, rack.ProductionState);
    }

    [Fact]
    public void ADevilSummonedFromItsCardActsAroundItUntilItsTimeRunsOut()
    {
        NewGame();
        float essence = Res(ResourceType.ESSENCE);
        Send("mouse " + At(59, 50), "click " + At(59, 50), "wait 1");
        Send("ui DevilSummonCard/CardSlots0/buyButton", "wait 0.2", "ui DevilSummonCard/CardSlots0/buyButton");
        Send("mouse " + At(58, 50), "click " + At(58, 50), "wait 1");

        var devil = BuildingAt(58, 50) as DevilObject;
        Assert.NotNull(devil);
        Assert.Equal(essence - 300, Res(ResourceType.ESSENCE));
        // Each devil summoned makes the next one dearer.
        Assert.Equal(350, Host.Assets.Imp.desc.cost.resourceValues[0].value);

        Send("wait 5");
        Assert.True(devil.IsEffectActive);
        Assert.True(BuildingAt(56, 50).isInSufferingDevilArea);
        Assert.True(BuildingAt(53, 50).isInSufferingDevilArea);
        Assert.False(BuildingAt(39, 50).isInSufferingDevilArea);

        Send("key Alpha3", "wait 15");
        Assert.False(devil);
        Assert.Null(BuildingAt(58, 50));
        Assert.False(BuildingAt(56, 50).isInSufferingDevilArea);
    }

    [Fact]
    public void EachSlotOfTheSummoningCircleOffersADevilOfItsOwnType()
    {
        NewGame();
        string screen = Send("mouse " + At(59, 50), "click " + At(59, 50), "wait 1");
        Assert.Contains("CardSlots1/devilTypeText: Taskmaster", screen);
        Assert.Contains("CardSlots2/devilTypeText: Scholar", screen);
        // The third slot's devil, the scribe, speeds up research over the whole map.
        Send("ui DevilSummonCard/CardSlots2/buyButton", "wait 0.2", "ui DevilSummonCard/CardSlots2/buyButton");
        Send("mouse " + At(58, 50), "click " + At(58, 50), "wait 6");
        Assert.True(((DevilObject)BuildingAt(58, 50)).IsEffectActive);
        Assert.Equal(1.5f, G.researchController.devilsMultiplier);
        Assert.DoesNotContain(StandIn.Log, e => e.Type == UnityEngine.LogType.Exception);
    }

    [Fact]
    public void ADevilCannotBeSummonedWithoutEssence()
    {
        NewGame();
        Send("console clearResources");
        Send("mouse " + At(59, 50), "click " + At(59, 50), "wait 1");
        Send("ui DevilSummonCard/CardSlots0/buyButton", "wait 0.2", "ui DevilSummonCard/CardSlots0/buyButton");
        Send("mouse " + At(58, 50), "click " + At(58, 50), "wait 1");

        Assert.Null(BuildingAt(58, 50));
        Assert.IsType<ZalvaTor.HellArchitect.Map.Actions.MapAction_Select>(G.MapInteractionController.currentMapAction);
    }
}
