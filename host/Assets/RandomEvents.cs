/*
 * Builds the two random events and the list that offers them. Event wires each one as a scenario
 * sequence that first opens an event panel of the given kind and then runs the reward action. It
 * also attaches any conditions that gate the event, plus a localized name, a description and two
 * option texts. Resources makes the reward action that adds resources.
 */
using System.Collections.Generic;

namespace Host
{
    /// <summary>
    /// The random events (they come in the architect mode, the sandbox scenario): a gift of resources shown on the single
    /// panel, and a food trade on the two-option panel (only while there are 100 simple meals to trade) that option A
    /// makes and option B refuses.
    /// </summary>
    public static partial class Assets
    {
        public static RandomEventsList RandomEvents;
        public static RandomEvent GiftEvent, ChoiceEvent;

        static void MakeRandomEvents()
        {
            GiftEvent = Event("Gift", "A gift from above", "Someone left resources at the gate.", RandomEventUIPanel.RandomEventPanelType.SINGLE,
                Resources("GiftResources", 20, ResourceType.COAL, ResourceType.METAL, ResourceType.DIRT));
            // This is the trade's condition: the event needs at least 100 simple meals, the amount
            // the trade asks for.
            var meals = SceneKit.Asset<ScenarioConditionHasResource>("ChoiceMeals");
            meals.resource = ResourceType.SIMPLE_MEAL;
            meals.minValue = 100;
            ChoiceEvent = Event("Choice", "The merchant's offer", "A merchant offers 300 gloop for 100 simple meals.",
                RandomEventUIPanel.RandomEventPanelType.OPTION, SceneKit.Asset<RandomEventAction_ReplaceFood>("ChoiceTrade"), meals);
            RandomEvents = SceneKit.Asset<RandomEventsList>("RandomEvents");
            // Both lists get the same two events, each in its own List instance.
            SceneKit.Set(RandomEvents, ("randomEventsPool", new List<RandomEvent> { GiftEvent, ChoiceEvent }),
                ("allEvents", new List<RandomEvent> { GiftEvent, ChoiceEvent }));
        }

        static RandomEvent Event(string name, string title, string description, RandomEventUIPanel.RandomEventPanelType panel, ScenarioAction reward,
            params ScenarioCondition[] conditions)
        {
            var open = SceneKit.Asset<ScenarioActionOpenRandomEventPanel>(name + "Panel");
            SceneKit.Set(open, ("panelType", panel));
            var sequence = SceneKit.Asset<ScenarioElementSequence>(name + "Sequence");
            // The order matters: the panel opens before the reward action runs.
            sequence.elements = new List<ScenarioElement> { open, reward };
            var e = SceneKit.Asset<RandomEvent>(name);
            // The option texts default to Accept and Refuse for every event, the single-panel gift
            // included.
            SceneKit.Set(e, ("scenarioElement", sequence), ("conditions", new List<ScenarioCondition>(conditions)),
                ("localizedNameText", Loc("RandomEvents", name, title)), ("localizedDescription", Loc("RandomEvents", name + "Desc", description)),
                ("eventImage", SceneKit.BlankSprite), ("optionALocalizedText", Loc("RandomEvents", name + "A", "Accept")),
                ("optionBLocalizedText", Loc("RandomEvents", name + "B", "Refuse")));
            return e;
        }

        static ScenarioAction Resources(string name, int amount, params ResourceType[] resources)
        {
            var a = SceneKit.Asset<RandomEventAction_AddRandomResource>(name);
            // The action gets the resources to choose from and how many to add. The gift passes
            // coal, metal and dirt with 20.
            SceneKit.Set(a, ("resources", new List<ResourceType>(resources)), ("howManyToAdd", amount));
            return a;
        }
    }
}
