/*
 * Runs the sandbox's random events. Update adds up unpaused time and, once it passes
 * timeBetweenEvents, starts an event drawn from the RandomEventsList. It then steps through that
 * event's scenario elements one at a time: enter, update every frame until complete, exit, then
 * the next. The chosen UI panel shows the event, and the option buttons record the player's choice
 * and hide it. HidePanels then runs after a short delay to deactivate both panels and set isOver.
 * A new event starts only while the current scenario is the sandbox config and no panel is active.
 */
using System;
using System.Collections.Generic;
using Opencoding.CommandHandlerSystem;
using UnityEngine;

public class RandomEventController : MonoBehaviour
{
    [SerializeField]
    public string sinName = "";
    [SerializeField]
    public int main = -1;
    [SerializeField]
    public int detail = -1;
    [SerializeField]
    public int percentage = -1;

    public CurrentRandomEventUI currentRandomEventUI;

    // Animator UI panels
    public Animator singleRandomEventAnimator;
    public Animator optionRandomEventAnimator;

    // flag for know if the event is over
    public bool isOver;

    // Current event UI
    public GameObject currentEventUI;

    // random event list
    [SerializeField]
    private RandomEventsList randomEvents;

    // sandbox config for activating RE
    [SerializeField]
    private ScenarioConfig sandboxScenarioConfig;

    // random event UI panels
    [SerializeField]
    private List<RandomEventUIPanel> randomEventPanels;

    // active random event UI panel
    [SerializeField]
    public RandomEventUIPanel chosenRandomEventCtrlPanel;

    /// <summary>
    /// Index of chosenRandomEvent in the list's AllEvents, or -1 if it is not there.
    /// fillPanelDataFromSaving reads it back as an index to refill the panel.
    /// </summary>
    public int RandomEventID;

    // choosed option flag
    private OptionChoosed choosedOption;

    public enum OptionChoosed
    {
        Null,
        OptionA,
        OptionB
    }

    public OptionChoosed ChoosedOption
    {
        get { return choosedOption; }
        set { choosedOption = value; }
    }

    // choosen random event (NOT scenario element)
    public RandomEvent chosenRandomEvent;

    /// <summary>
    /// Seconds gathered since the last start attempt. It begins at 300, so with the default
    /// 600-second gap the first attempt comes after 300 seconds of unpaused play.
    /// </summary>
    public float timer = 300.0f; // currentTime
    public float Timer
    {
        get { return timer; }
        set { timer = value; }
    }

    [SerializeField]
    public float timeBetweenEvents = 600.0f; // Time between events in sec.

    private int randomizedIndex = -1;

    /// <summary>
    /// Null while no event is running. Update uses it as the signal that there is nothing to step
    /// through.
    /// </summary>
    private List<ScenarioElement> _Elements; // active re's elements
    /// <summary>
    /// Position in _Elements of the element that currently receives Update calls.
    /// </summary>
    private int _CurrentElementIndex; // current element for execute

    private bool isReady; // flag for know if the event is ready


    public void ShowRandomEventCtrlPanel()
    {
        // The null-conditional calls mean a missing panel simply skips filling and showing.
        chosenRandomEventCtrlPanel?.fillPanelWithData(chosenRandomEvent);
        chosenRandomEventCtrlPanel?.gameObject.SetActive(true);
    }

    public void HideRandomEventCtrlPanel()
    {
        // The panel's type decides which of the two animators gets its isReady flag.
        if(chosenRandomEventCtrlPanel.Type == RandomEventUIPanel.RandomEventPanelType.SINGLE)
        {
            singleRandomEventAnimator.SetBool("isReady", true);
        }
        else
        {
            optionRandomEventAnimator.SetBool("isReady", true);
        }
        
        // HidePanels runs 0.85 seconds after this call, while the chosen panel is deactivated
        // right away.
        this.Invoke(nameof(HidePanels), 0.85f);
        chosenRandomEventCtrlPanel?.gameObject.SetActive(false);
    }

    void HidePanels() {
        // Expects at least two entries in randomEventPanels. Indices 0 and 1 are both hidden
        // whatever the chosen type was.
        randomEventPanels[0].gameObject.SetActive(false);
        randomEventPanels[1].gameObject.SetActive(false);
        isOver = true;
    }

    void Awake()
    {
        ChoosedOption = OptionChoosed.Null;
    }


    /// <summary>
    /// The choice is stored before hiding starts, so it is already set by the time HidePanels marks
    /// the event over.
    /// </summary>
    public void OptionAChoosed()
    {
        choosedOption = OptionChoosed.OptionA;
        HideRandomEventCtrlPanel();
    }

    public void OptionBChoosed()
    {
        choosedOption = OptionChoosed.OptionB;
        HideRandomEventCtrlPanel();
    }

    private void Update()
    {
        // update timer
        if (!GlobalDataContainer.It.timeController.isPaused)
        {
            Timer += Time.deltaTime * (GlobalDataContainer.It.timeController.isPaused ? 0f : 1f);

            // start event
            if (Timer > timeBetweenEvents)
            {
                startRandomEvent();
                Timer = 0;
            }
        }

        // update random event execution
        if (_Elements != null && _Elements[_CurrentElementIndex] != null)
        {
            _Elements[_CurrentElementIndex].Update();

            if (_Elements[_CurrentElementIndex].IsCompleted())
            {
                _Elements[_CurrentElementIndex].OnExit();
                _CurrentElementIndex++;

                if (_CurrentElementIndex >= _Elements.Count)
                {
                    _Elements = null;
                    _CurrentElementIndex = 0;
                    return;
                }

                _Elements[_CurrentElementIndex].OnEnter(false);
            }
        }
    }

    // check is current scenario is sandbox
    public bool IsActive()
    {
        if (GlobalDataContainer.It == null){
            return false;
        }

        if (GlobalDataContainer.It.scenarioController == null){
            return false;
        }

        if(GlobalDataContainer.It.scenarioController.currentScenario == null){
            return false;
        }

        return GlobalDataContainer.It.scenarioController.currentScenario == sandboxScenarioConfig;
    }

    // main logic for starting random events
    [ContextMenu("Start random event")]
    public void startRandomEvent()
    {
        // Unlike IsActive, this check reads the chain without null guards.
        if (GlobalDataContainer.It.scenarioController.currentScenario != sandboxScenarioConfig)
        {
            return;
        }
         

        if(randomEventPanels != null)
        {
            for (int i = 0; i < randomEventPanels.Count; i++)
            {
                // dont init event if some panel is active 
                if(randomEventPanels[i] != null && randomEventPanels[i].isActiveAndEnabled)
                {
                    return;
                }
            }
        }


        isOver = false;

        // reset chosen option
        choosedOption = OptionChoosed.Null;

        // Get random event
        RandomEvent re = randomEvents.GetRandomEvent();
        // The saved id comes from AllEvents, while the event itself was drawn from the filtered
        // pool.
        RandomEventID = findRandomEventIndexId(re);
        // Set RE to controller
        chosenRandomEvent = re;
        // init RandomEvent for execution
        re.ResetSequence();
        _Elements = re.ScenarioElement.elements;
        _CurrentElementIndex = 0;
        // First update for ehsive execute the start record
        _Elements[_CurrentElementIndex].OnEnter(false);
    }

    public void fillPanelDataFromSaving() 
    {
        // RandomEventID must be a valid index into AllEvents, so -1 is not accepted.
        RandomEvent re = randomEvents.AllEvents[RandomEventID];
        chosenRandomEventCtrlPanel?.fillPanelWithData(re);
    }

    // id in new concise list for save purposes, index for to localDB
    private int findRandomEventIndexId(RandomEvent randomEvent) 
    {
        return randomEvents.findRandomEventIndex(randomEvent);
    }


    [ContextMenu("SEt random event from index")]
    public void setRandomEventByIndex()
    {
        choosedOption = OptionChoosed.Null;
        // Draws an index over all elements of the current scenario and jumps the sandbox config to
        // the element with that id.
        int rndIndex = randomEvents.GetRandomizedIndexFromSandboxEvents();
        sandboxScenarioConfig.GoToScenarioElementWithId(rndIndex);
    }

    public void choseRandomEventPanel(RandomEventUIPanel.RandomEventPanelType type)
    {
        // Find returns the first panel of that type, or null, in which case
        // ShowRandomEventCtrlPanel does nothing.
        chosenRandomEventCtrlPanel = randomEventPanels.Find(panel => panel.Type == type);
    }

    private void PlayAnimationOptionStart()
    {
        // The four Play helpers each start a named state on the animator matching the panel type.
        optionRandomEventAnimator.Play("RandomEventResponsePanel_start");
    }


    private void PlayAnimationSingleStart()
    {
        singleRandomEventAnimator.Play("RandomEventResponsePanelSingle_start");
    }

    private void PlayAnimationSingleExit()
    {
        singleRandomEventAnimator.Play("RandomEventResponsePanelSingle_exit"); 
    }

    private void PlayAnimationOptionExit()
    {
        optionRandomEventAnimator.Play("RandomEventResponsePanel_exit");
    }
}
