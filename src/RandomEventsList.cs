/*
 * An asset holding two lists of RandomEvent. GetRandomEvent draws evenly from the pool among the
 * events whose conditions currently hold, while allEvents serves as a fixed index table for save
 * ids. The remaining helpers map an event, or a random pick, to positions in the current
 * scenario's element list.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/RandomEvents/RandomEventList")]
public class RandomEventsList : ScriptableObject
{
    [SerializeField]
    private List<RandomEvent> randomEventsPool = new List<RandomEvent>();

    [SerializeField]
    private List<RandomEvent> allEvents = new List<RandomEvent>();

    private int randomEventIndex = -1;

    public int RandomEventIndex { get => randomEventIndex; }
    public List<RandomEvent> AllEvents { get => allEvents; }

    // get sandbox event number by event so it can be activated in sandbox
    public int getRandomEventSandboxIndex()
    {
        RandomEvent randomEvent = GetRandomEvent();

        return findIndexOfRandomEventInSandbox(randomEvent);
    }

    public int getRandomEventSandboxIndex(RandomEvent randomEvent)
    {

        return findIndexOfRandomEventInSandbox(randomEvent);
    }

    public RandomEvent GetRandomEvent()
    {
        List<RandomEvent> RandomEvents = GetEventsListThatMeetsConditions();
        // Random.Range with int arguments excludes the upper bound, so the index falls in [0,
        // Count). At least one pool event must pass its conditions, because with an empty filtered
        // list the index is 0 and the lookup throws.
        int index = Random.Range(0, RandomEvents.Count);
        // Returns the picked entry's GetEvent result rather than the pool entry itself.
        return RandomEvents[index].GetEvent();
    }

    // return index of random event in SB
    public int findIndexOfRandomEventInSandbox(RandomEvent randomEvent)
    {
        if (GlobalDataContainer.It.scenarioController != null)
        {
            // Compares references with each element of the current scenario. It yields -1 when
            // none match or when there is no scenario controller.
            return GlobalDataContainer.It.scenarioController.currentScenario.elements.FindIndex(element => element == randomEvent.ScenarioElement);
        }

        return -1;
    }

   
    public int GetRandomizedIndexFromSandboxEvents()
    {
        return Random.Range(0, GlobalDataContainer.It.scenarioController.currentScenario.elements.Count);
    }

    public int GetRandomEventId(RandomEvent randomEvent) 
    {
        // Index in randomEventsPool, which in general differs from the allEvents index used for
        // saving.
        return randomEventsPool.FindIndex(x => x == randomEvent);
    }

    private List<RandomEvent> GetEventsListThatMeetsConditions()
    {
        List<RandomEvent> randomEventsFiltered = new List<RandomEvent>();

        for (int i = 0; i < randomEventsPool.Count; i++)
        {
            // Conditions are reset before each check, so the result reflects the current state
            // only.
            randomEventsPool[i].resetConditions();

            if (randomEventsPool[i].areConditionsFullfileld())
            {
                randomEventsFiltered.Add(randomEventsPool[i]);
            }
        }

        return randomEventsFiltered;
    }

    internal int findRandomEventIndex(RandomEvent randomEvent)
    {
        return allEvents.FindIndex(e => e == randomEvent);
    }
}
