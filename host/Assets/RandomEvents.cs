using System.Collections.Generic;

namespace Host
{
    /// <summary>
    /// The random events (they come in the architect mode, the sandbox scenario): a gift of resources shown on the single
    /// panel, and a choice on the two-option panel whose chosen option pays out.
    /// </summary>
    public static partial class Assets
    {
        public static RandomEventsList RandomEvents;
        public static RandomEvent GiftEvent, ChoiceEvent;

        static void MakeRandomEvents()
        {
            GiftEvent = Event("Gift", "A gift from above", "Someone left resources at the gate.", RandomEventUIPanel.RandomEventPanelType.SINGLE,
                Resources("GiftResources", 20, ResourceType.COAL, ResourceType.METAL, ResourceType.DIRT));
            ChoiceEvent = Event("Choice", "The merchant's offer", "A merchant offers crystals.", RandomEventUIPanel.RandomEventPanelType.OPTION,
                Resources("ChoiceCrystals", 5, ResourceType.GREEN_CRYSTAL));
            RandomEvents = SceneKit.Asset<RandomEventsList>("RandomEvents");
            SceneKit.Set(RandomEvents, ("randomEventsPool", new List<RandomEvent> { GiftEvent, ChoiceEvent }),
                ("allEvents", new List<RandomEvent> { GiftEvent, ChoiceEvent }));
        }

        static RandomEvent Event(string name, string title, string description, RandomEventUIPanel.RandomEventPanelType panel, ScenarioAction reward)
        {
            var open = SceneKit.Asset<ScenarioActionOpenRandomEventPanel>(name + "Panel");
            SceneKit.Set(open, ("panelType", panel));
            var sequence = SceneKit.Asset<ScenarioElementSequence>(name + "Sequence");
            sequence.elements = new List<ScenarioElement> { open, reward };
            var e = SceneKit.Asset<RandomEvent>(name);
            SceneKit.Set(e, ("scenarioElement", sequence), ("conditions", new List<ScenarioCondition>()),
                ("localizedNameText", Loc("RandomEvents", name, title)), ("localizedDescription", Loc("RandomEvents", name + "Desc", description)),
                ("eventImage", SceneKit.BlankSprite), ("optionALocalizedText", Loc("RandomEvents", name + "A", "Accept")),
                ("optionBLocalizedText", Loc("RandomEvents", name + "B", "Refuse")));
            return e;
        }

        static ScenarioAction Resources(string name, int amount, params ResourceType[] resources)
        {
            var a = SceneKit.Asset<RandomEventAction_AddRandomResource>(name);
            SceneKit.Set(a, ("resources", new List<ResourceType>(resources)), ("howManyToAdd", amount));
            return a;
        }
    }
}
