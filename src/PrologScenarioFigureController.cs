/*
 * Drives a staged monument scenario in which the figure construction is upgraded one phase at a
 * time, each upgrade paid from resource costs and then built over a timed progress bar.
 * UpgradeMonument checks and spends the current phase's costs and enters PROGRESSING.
 * onFixedUpdate advances the timer and bar each fixed step and calls nextPhase when the phase time
 * elapses. nextPhase swaps the figure to the next phase's construction and then either pauses for
 * the next upgrade or, on an inactive last phase, finishes. init or setFromSave must run before
 * the first update, and setForSave writes the same fields back.
 */
using Opencoding.CommandHandlerSystem;
using UnityEngine;


public class PrologScenarioFigureController : BaseObject
{
    /// <summary>
    /// Resource store that costs are checked against and deducted from; resourcesController only
    /// refreshes the display.
    /// </summary>
    public ResourcesData resourcesControl;
    public ResourcesController resourcesController;
    

    public StatueScenarioSpecialSettings settings;
    public ConstructionObject currentFigure; // current figure construction

    public enum PrologState
    {
        WAIT_DEGRADE,       //waiting for decreasing timer
        WAIT_ADVANCE,       //waiting for progressing timer
        ADVANCE,
        DEGRADE,
        PROGRESSING,        //advancing figure
        DECREASING,           // degrading figure
        START,
        FINISH,           // reached topmost stage
        PAUSE_BETWEEN_STAGES
    }
    public PrologState prologState;

    /// <summary>
    /// Index into settings.phases; after init, load or nextPhase, currentPhase holds the phase at
    /// this index.
    /// </summary>
    private int currentStage; //current stage

    private float sufferingCollected;

    private float timer; //self timer from 0 to max

    public float Timer { get { return timer; } }

    private StatuePhase currentPhase;

    public StatuePhase CurrentPhase { get { return currentPhase;  } }

    public int CurrentStage { get { return currentStage; } }
    //getting data
    public void onTaskDone(EventParams p)
    {
        if (p.vec3Param.x == settings.initTaskID)
        {
            
        }
    }

    void Start()
    {
        
        
        if (currentPhase != null)
            currentPhase.updateLocalization();

        
    }

    public float getNextPhaseTime()
    {
        // Example with four phases: stage 0 gives the phases[1] time, stage 1 gives phases[1],
        // stage 2 gives phases[2], and stage 3, the last, gives -1.
        if (currentStage < settings.phases.Length - 1)
        {
            if (currentStage < 1)
                return settings.phases[currentStage + 1].totalPhaseTime;
            return settings.phases[currentStage].totalPhaseTime;
        }
        return -1;
    }

    public ResourcesValues getUpgradeCosts()
    {
        return CurrentPhase.upgradeCostForPhase;
    }

    public bool getResourcesToUpgrade()
    {
        // Costs are deducted without an affordability check, so UpgradeMonument calls
        // upgradeAvailable first; the result is always true.
        var costs = getUpgradeCosts().resourceValues;
        for (int i = 0; i < costs.Count; i++)
        {
            resourcesControl.add(costs[i].type, -costs[i].value);
        }
        return true;
    }

    public bool upgradeAvailable()
    {
        var costs = getUpgradeCosts().resourceValues;

        // A single unaffordable resource blocks the upgrade, and an empty cost list counts as
        // affordable.
        foreach (var c in costs)
        {
            if (!resourcesControl.isAffordable(c.type, c.value))
                return false;
        }
        return true;
    }
    //events for this controller
    void nextPhase()
    {
        currentStage += 1;
        Debug.Log(string.Format("{0} nextPhase {1} : {2}", name, currentStage, currentPhase.activePhase));
        sufferingCollected = 0;
        timer = 0;
        currentPhase = settings.phases[currentStage];
        currentPhase.updateLocalization();
        currentFigure.upgradeFromGameplay(currentPhase.constrution);
        // Both state changes reset the timer. The state ends as PAUSE_BETWEEN_STAGES, where the
        // bar is hidden each step until the next UpgradeMonument.
        if (currentPhase.activePhase)
        {
            bar = currentFigure.getProgressBar();            
            bar.update(0);
            currentFigure.showProgressBar(true);
            changePrologState(PrologState.PROGRESSING);
            changePrologState(PrologState.PAUSE_BETWEEN_STAGES);
        } else
        {
            currentFigure.showProgressBar(false);
            // An inactive phase that is not the last leaves the state as PROGRESSING with the
            // timer at 0, so the next step starts timing the new phase.
            if (currentStage == settings.phases.Length - 1)
            {                
                changePrologState(PrologState.FINISH);//finish event
            }
        }
    }
    
    SimpleProgressBar bar;

    public override void onFixedUpdate(float fixedDelta)
    {
        base.onFixedUpdate(fixedDelta);

        switch (prologState)
        {
            case PrologState.PROGRESSING:
                // The bar is fetched lazily because neither init nor setFromSave sets it.
                if (bar == null)                
                {
                    currentFigure.showProgressBar(true);
                    bar = currentFigure.getProgressBar();
                    bar.update(timer / currentPhase.totalPhaseTime);
                }
                timer += fixedDelta;
                // Example: with a totalPhaseTime of 10 and a timer of 2.5, the bar shows a quarter
                // filled.
                bar.update(timer / currentPhase.totalPhaseTime);
                resourcesController.updateUI();
                if (timer >= currentPhase.totalPhaseTime)
                {
                    Debug.Log(string.Format("{0} progress Bar End {1}", name, currentStage));
                    nextPhase();
                }
                break;
            case PrologState.PAUSE_BETWEEN_STAGES:
                currentFigure.showProgressBar(false);
                break;
            default:
                break;
        }
        

    }

    public void changePrologState(PrologState state_)
    {
        Debug.Log(string.Format("{0} change prolog State from {1} to {2}", name, prologState, state_));
        prologState = state_;
        // Only these four states reset the timer; ADVANCE, DEGRADE, START, FINISH and WAIT_ADVANCE
        // keep its value.
        switch (state_)
        {
            case PrologState.WAIT_DEGRADE:                
            case PrologState.DECREASING:
            case PrologState.PROGRESSING:
            case PrologState.PAUSE_BETWEEN_STAGES:
                timer = 0;
                break;            
        }
    }

    public override void init()
    {
        // The guard stops a repeated init, or one that runs after setFromSave has set inited, from
        // resetting progress.
        if (!inited)
        {
            base.init();
            prologState = PrologState.START;            
            currentFigure = GlobalDataContainer.It.constrMgr.getConstructionByID(settings.startBuildingID);            
            currentStage = 0;
            sufferingCollected = 0;
            timer = 0;                        
            currentPhase = settings.phases[0];            

            inited = true;

        }
    }

    public virtual void setFromSave(Scenario_1 data)
    {
        prologState = data.state;

        currentFigure = GlobalDataContainer.It.constrMgr.getConstructionByID(data.buildingID);
        currentStage = data.currentStage;
        sufferingCollected = data.sufferingCollected;
        timer = data.timer;
        // The phase is rebuilt from the stage index rather than saved, and the progress bar is
        // fetched again in onFixedUpdate.
        currentPhase = settings.phases[data.currentStage];        
        
        inited = true;
    }

    public virtual void setForSave(ref Scenario_1 data)
    {
        data.state = this.prologState;
        // The building is saved by construction ID and looked up again with getConstructionByID on
        // load.
        data.buildingID = currentFigure.construct.constructionID;
        data.currentStage = this.currentStage;
        data.sufferingCollected = this.sufferingCollected;
        data.timer = this.timer;
    }

    public void UpgradeMonument()
    {
        if (upgradeAvailable())
        {
            getResourcesToUpgrade();
            resourcesController.updateUI();

            Debug.Log("start monument figure state start pause");
            changePrologState(PrologState.PROGRESSING);
            // The state change reset the timer to 0, so the new phase is timed from this call.
            currentFigure.setAsConstructing(false);
            currentFigure.showProgressBar(true);
        }
    }
}
