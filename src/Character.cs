/*
 * Simulates one sim over its lifetime: it is set up from its parameters, then each fixed tick runs
 * its needs, the countdown toward limbo, cookie buffs and cookie auras, and sending it back to a
 * remembered construction. Death and execution go through SetDeathState and DeathRoutine into
 * setLimboState, which moves the sim to (-500, 0) off the map; returnFromLimbo places it at a
 * random start position again. setInitParams must run before the first tick, because it subscribes
 * the state controller's events and sets up needs, modifiers, visuals and audio. Much of the state
 * is shared through GlobalDataContainer.It, including the emitters list that cookie auras are
 * checked against and the CharactersInLimbo counter. The remaining public methods mostly raise the
 * On... actions for listeners or answer notification queries.
 */
using DG.Tweening;
using Opencoding.CommandHandlerSystem;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Runs the per-character simulation and serves as the notification target for this sim; its limbo
/// state is stored on stateController rather than here.
/// </summary>
public class Character : BaseObject, ICharacterSex, INotifier
{
    public CharacterStateController stateController;
    public CharacterParameters charParams;
    public CharactersManager charsMgr;
    public CharacterNeedsController needsControl;
    /// <summary>
    /// Created inline so it exists before setInitParams copies trait values into it.
    /// </summary>
    public CharacterTraits characterTraits=new CharacterTraits();
    /// <summary>
    /// Holds the work speed multipliers that cookies and cookie auras adjust; onFixedUpdate also
    /// reassigns NeedsMultiplier on every tick.
    /// </summary>
    public CharacterActionsSpeedValues characterValuesSpeed = new CharacterActionsSpeedValues();
    public CharacterModifiers modifiers;
    public CharacterVisualController visualController;
    public CharacterCensorControl censorControl;
    public CharacterSkinController skinController;//has all sprites after censorship
    public CharacterSkinController skinControllerCatcher;//has all sprites after censorship

    /// <summary>
    /// Both chill timers are plain public counters that nothing in this class reads or writes.
    /// </summary>
    public int PersistingChillLastTime = 0;
    public int PersistingChillMaxTime = 0;

    public int OnFireLastTime = 0;
    public bool OveruseActive = false;

    public bool LockReturnFromLimbo;
    public bool IsExecuting;

    /// <summary>
    /// Each action starts as an empty lambda, so the Start... and Selected methods below can call
    /// Invoke without a null check unless a listener assigns null.
    /// </summary>
    public System.Action OnStartedFalling = () => { };
    public System.Action OnStartedConstructing = () => { };
    public System.Action<ConstructionObject> OnStartedUsingConstruction = (ConstructionObject a) => { };
    public System.Action<bool> OnStartedDigging = (bool a) => { };
    public System.Action OnSelected = () => { };
    public System.Action OnBuildingUseOver = () => { };

    public System.Action<List<Vector2>> OnWalkStarted = (List<Vector2> a) => { };
    public System.Action OnControllerStateReset = () => { };
    public System.Action onDeath = () => { };

    /// <summary>
    /// All three arrays are indexed by cookie id 0..4. isCookieEmitter is true while this sim's own
    /// cookie effect runs; the two aura arrays track the cookie effects received from nearby
    /// emitters.
    /// </summary>
    public bool[] isCookieEmitter = new bool[5];
    public bool[] isAffectedByCookieAura = new bool[5];
    public bool[] isInActiveAura = new bool[5];
    /// <summary>
    /// Half-width of the square used by IsInSquaredDistance for aura checks, in world units.
    /// </summary>
    public int cookieRange = 10;
    /// <summary>
    /// Remaining seconds for each cookie id. It is not allocated here, so it must hold at least
    /// five entries before ConsumeCookie or onFixedUpdate runs.
    /// </summary>
    public float[] cookiesEffectTimers;

    /// <summary>
    /// Optional extra animator for the death effect; playDeath and PauseExtraDeathEffectsAnimation
    /// both skip it when it is not assigned.
    /// </summary>
    [SerializeField]
    private Animator _DeathEffect;

    /// <summary>
    /// Set by OnMouseEnter and cleared by OnMouseExit, so a cookie only gets eaten if the mouse
    /// button is released while the pointer is still over this sim.
    /// </summary>
    private Coroutine _mouseUpRoutine;

    /// <summary>
    /// Applies the cookie currently being dragged. The id must be 0..4, which matches the five-slot
    /// cookie arrays. The timer adds 180 seconds, so eating the same cookie again extends the
    /// effect; it still feeds, but its stat changes are not applied a second time.
    /// </summary>
    private void ConsumeCookie()
    {
        if (DragDrop.currentID < 0 || DragDrop.currentID > 4)
        {
            return;
        }
        // Clearing this tells DragDrop not to snap the dropped cookie back to where it started.
        DragDrop.snapToOriginalPosition = false;
        switch (DragDrop.currentID)
        {
            case 0:
                Debug.Log("I JUST ATE A COOKIE! 00000000");
                // needs[1] is lowered by every case, by 120 to 180 depending on the cookie.
                needsControl.needs[1].currentNeedValue -= 120f;
                if (isCookieEmitter[DragDrop.currentID]) break;
                characterValuesSpeed.ConstructingSinMultiplier += 0.25f;
                characterValuesSpeed.DeconstructingSinMultiplier += 0.25f;
                characterValuesSpeed.DiggingSinMultiplier += 0.25f;
                characterValuesSpeed.NeedsMultiplier -= 0.25f;
                break;
            case 1:
                Debug.Log("I JUST ATE A COOKIE! 11111111111111111");
                needsControl.needs[1].currentNeedValue -= 120f;
                if (isCookieEmitter[DragDrop.currentID]) break;
                characterValuesSpeed.ConstructingSinMultiplier += 0.25f;
                characterValuesSpeed.DeconstructingSinMultiplier += 0.25f;
                characterValuesSpeed.DiggingSinMultiplier += 0.25f;
                this.charParams.walkSpeed = this.charParams.walkSpeed + 1;
                needsControl.needs[3].currentNeedMultiplier -= 0.25f;
                break;
            case 2:
                Debug.Log("I JUST ATE A COOKIE! 22222222222222");
                needsControl.needs[1].currentNeedValue -= 150f;
                if (isCookieEmitter[DragDrop.currentID]) break;
                characterValuesSpeed.ConstructingSinMultiplier += 0.25f;
                characterValuesSpeed.DeconstructingSinMultiplier += 0.25f;
                characterValuesSpeed.DiggingSinMultiplier += 0.25f;
                break;
            case 3:
                Debug.Log("I JUST ATE A COOKIE! 33333333333");
                needsControl.needs[1].currentNeedValue -= 180f;
                break;
            case 4:
                Debug.Log("I JUST ATE A COOKIE! 4444444");
                needsControl.needs[1].currentNeedValue -= 120f;
                if (isCookieEmitter[DragDrop.currentID]) break;
                needsControl.sanityController.DecreasingMultiplier += 0.25f;
                needsControl.needs[2].currentNeedMultiplier -= 0.5f;
                break;
            default:
                break;
        }
        // Adds to whatever time is left, e.g. 40 seconds left becomes 220.
        cookiesEffectTimers[DragDrop.currentID] += 180;
        isCookieEmitter[DragDrop.currentID] = true;
        // A sim with several active cookies is added to the shared list only once.
        if (!GlobalDataContainer.It.charsMgr.emitters.Contains(this))
        {
            GlobalDataContainer.It.charsMgr.emitters.Add(this);
        }
    }

    private void OnMouseExit()
    {
        if (_mouseUpRoutine != null)
        {
            StopCoroutine(_mouseUpRoutine);
            _mouseUpRoutine = null;
        }
    }

    /// <summary>
    /// Polls once per frame until the left mouse button goes up, then eats the dragged cookie.
    /// OnMouseExit stops it first if the pointer leaves.
    /// </summary>
    IEnumerator CheckForMouseUp()
    {
        while (!(Input.GetKeyUp(KeyCode.Mouse0)))
        {
            yield return null;
        }
        ConsumeCookie();
    }

    private void OnMouseEnter()
    {
        if (DragDrop.isCookieBeingDragged)
        {
            _mouseUpRoutine = StartCoroutine(CheckForMouseUp());
        }
    }

    private TextAnim _TextAnim;
    /// <summary>
    /// Created on first access and then reused for every floating text shown for this sim.
    /// </summary>
    public TextAnim MyTextAnim
    {
        get
        {
            if (_TextAnim == null)
            {
                _TextAnim = new TextAnim();
            }
            return _TextAnim;
        }
    }

    public float LightPoints { get; set; }
    public float DecoPoints { get; set; }
    public int DecoPointsAmount { get; set; }
    public bool ActionBlockedAll { get; set; }

    /// <summary>
    /// Reads and writes the flag on stateController, so the controller and this class always agree
    /// on limbo state.
    /// </summary>
    public bool IsInLimbo
    {
        get
        {
            return stateController.isInLimbo;
        }
        private set
        {
            stateController.isInLimbo = value;
        }
    }

    /// <summary>
    /// ToLimboTimer counts up while checkForLimbo sees the sim in a limbo condition. InLimboTimer
    /// counts up in onFixedUpdate while the sim is in limbo.
    /// </summary>
    public float ToLimboTimer { get; set; } = 0f;
    public float InLimboTimer { get; set; } = 0f;

    public bool CantWalkToTask { get; set; } = false;

    /// <summary>
    /// Counts as constructing while the current construction is either being built or being torn
    /// down. With no current construction the result is false.
    /// </summary>
    public bool IsConstructing()
    {
        if (!stateController.CurrentConstruction)
        {
            return false;
        }

        if ((stateController.CurrentConstruction.status == ConstructionObject.ConstructionStatus.CONSTRUCTING) ||
           (stateController.CurrentConstruction.status == ConstructionObject.ConstructionStatus.DESTROYING))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True only while the current command is a DIG command; false when there is no current
    /// command.
    /// </summary>
    public bool IsDigging()
    {
        if (stateController.getCurrentCommand() == null)
        {
            return false;
        }

        if (stateController.getCurrentCommand().getCommandType() == CommandType.DIG)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Adds a new CharacterAudioController component on each call and configures it from the sim's
    /// sex and custom audio set.
    /// </summary>
    public void CreateAudioController()
    {
        audioController = gameObjectCached.AddComponent<CharacterAudioController>();
        audioController.setSex((int)charParams.sex);
        audioController.SetAudioSet(charParams.simCustomSet);
    }

    /// <summary>
    /// Either skin controller may be missing; each one that is present applies the same parameters.
    /// </summary>
    public void setSkin()
    {
        skinController?.Apply(charParams);
        skinControllerCatcher?.Apply(charParams);
    }

    /// <summary>
    /// Does the cleanup first: it marks the sim as executing and in limbo, plays the death
    /// animation, frees construction slots, removes notifications and cancels commands.
    /// DeathRoutine then finishes the move to limbo, and that final setLimboState call skips this
    /// cleanup because it has already run.
    /// </summary>
    public void SetDeathState(int deathType)
    {
        IsExecuting = true;
        IsInLimbo = true;
        playDeath(deathType);
        CancelConstruction();
        EjectFromBuidling();
        stateController.animControl.resetParameters();
        GlobalDataContainer.It.NotificationsManager.TryRemoveNotification(NotificationType.IN_CRITICAL_STATE, this);
        GlobalDataContainer.It.NotificationsManager.TryRemoveNotification(NotificationType.NO_PATH, this);
        CancelCommands();
        StartCoroutine(DeathRoutine(deathType));
    }

    /// <summary>
    /// Freezes the extra death effect with speed 0 or resumes it at normal speed.
    /// </summary>
    public void PauseExtraDeathEffectsAnimation(bool pause)
    {
        if (!_DeathEffect)
        {
            return;
        }
        if (pause)
        {
            _DeathEffect.speed = 0f;
        }
        else
        {
            _DeathEffect.speed = 1f;
        }
    }

    /// <summary>
    /// Keeps the sim from returning from limbo while the death animation plays. The execution
    /// reward is granted once, when the clip passes 45 percent, and the sim goes to limbo at 95
    /// percent.
    /// </summary>
    private IEnumerator DeathRoutine(int executionType)
    {
        LockReturnFromLimbo = true;
        // Waiting until the end of the frame lets the animator switch to the death state, so
        // normalizedTime below belongs to the death clip and not to the previous one.
        yield return new WaitForEndOfFrame();
        bool once = false;

        while (stateController.animControl.charAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.95f)
        {
            if (stateController.animControl.charAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.45f && !once)
            {
                GlobalDataContainer.It.ExecutionManager.HandleRewardForCharacter(this, executionType);
                once = true;
            }
            yield return null;
        }
        LockReturnFromLimbo = false;
        // An InLimboTimer of 0.01 instead of 0 keeps setLimboState from starting the limbo
        // animation over the death animation.
        setLimboState(false, 0.01f, true);
    }


    /// <summary>
    /// Rebind resets the effect animator before the trigger and type are set, so every death starts
    /// the effect from its initial state.
    /// </summary>
    private void playDeath(int type)
    {
        stateController.animControl.playDeath(type);
        stateController.animControl.group.enabled = false;
        if (_DeathEffect != null)
        {
            _DeathEffect.Rebind();
            _DeathEffect.SetTrigger("Run");
            _DeathEffect.SetInteger("Type", type);
        }
    }

    /// <summary>
    /// fromSave moves the sim straight to (-500, 0) without animation and leaves construction slots
    /// untouched. Otherwise gotoLimbo runs as a coroutine and moves the sim later. isExecution
    /// skips the cleanup that SetDeathState has already done.
    /// </summary>
    public void setLimboState(bool fromSave, float inLimboTimer = 0f, bool isExecution = false)
    {
        IsInLimbo = true;
        InLimboTimer = inLimboTimer;
        if (!isExecution)
        {
            if (!fromSave)
            {
                CancelConstruction();
                EjectFromBuidling();
            }
            stateController.animControl.resetParameters();
            GlobalDataContainer.It.NotificationsManager.TryRemoveNotification(NotificationType.IN_CRITICAL_STATE, this);
            GlobalDataContainer.It.NotificationsManager.TryRemoveNotification(NotificationType.NO_PATH, this);
            CancelCommands();
        }
        // Each call counts one more sim in limbo; returnFromLimbo removes one from the count.
        GlobalDataContainer.It.charsInstancer.CharactersInLimbo++;

        if (fromSave)
        {
            charsMgr.updateCharactersCounter();
            setMapPosition(-500, 0);
            setGlobalPosition(new Vector2(-500, 0));
        }
        else
        {
            // Only a timer of exactly zero starts the limbo animation; the execution path passes
            // 0.01 to skip it.
            if (inLimboTimer == 0f)
            {
                stateController.animControl.gotoLimbo(true);
            }
            StartCoroutine(gotoLimbo(isExecution));
        }
        // Ends the executing state that SetDeathState set, in every path through this method.
        IsExecuting = false;
        modifiers.ClearModifiersOnDeath();
    }

    /// <summary>
    /// Takes the sim off its return-to construction and its current construction before the command
    /// queue is cleared, and then drops the current command.
    /// </summary>
    private void CancelCommands()
    {
        stateController.currentReturnToConstruction?.removeUser(stateController, false);
        stateController.CurrentConstruction?.removeUser(stateController, false);
        stateController.cancelAllCommands();
        stateController.resetCommandState();
        stateController.currentCommand = null;
    }

    /// <summary>
    /// Clears every slot this sim holds in any construction, setting each to Empty; null entries in
    /// the list are skipped.
    /// </summary>
    private void EjectFromBuidling()
    {
        if (GlobalDataContainer.It.constrMgr.constructions != null)
        {
            foreach (ConstructionObject obj in GlobalDataContainer.It.constrMgr.constructions)
            {
                if (obj != null)
                {
                    int indx = obj.getUserSlotIndex(stateController);
                    if (indx != -1)
                    {
                        ConstructionObject.CharUsingConstruct buildSlot = obj.getUserAtSlot(indx);
                        if (buildSlot != null)
                        {
                            buildSlot.slotState = ConstructionObject.CharUsingConstruct.State.Empty;
                        }
                    }
                }
            }
        }
    }

    private void CancelConstruction()
    {
    }

    /// <summary>
    /// Outside executions it waits for the length of the current animator clip, so the limbo
    /// animation finishes before the sim is moved to (-500, 0). The needs are then filled to 1000,
    /// and charsMgr is notified through either OnSimGoToLimbo or OnSimExecuted.
    /// </summary>
    private IEnumerator gotoLimbo(bool isFromExecution = false)
    {
        yield return new WaitForEndOfFrame();
        if (!isFromExecution)
        {
            float timer = stateController.animControl.charAnimator.GetCurrentAnimatorStateInfo(0).length;
            Debug.Log($"timer {timer} {stateController.animControl.facing}");
            
            yield return new WaitForSeconds(timer);
        }
        GlobalDataContainer.It.camsMgr.getMainCamera().FreeFollowCameraFromCharacter(this);
        charsMgr.updateCharactersCounter();
        stateController.animControl.gotoLimbo(false);
        setMapPosition(-500, 0);
        needsControl.setAllNeeds(1000f);
        setGlobalPosition(new Vector2(-500, 0));
        if (!isFromExecution)
        {
            charsMgr.OnSimGoToLimbo(this);
        }
        else
        {
            charsMgr.OnSimExecuted(this);
        }
    }

    /// <summary>
    /// Returns false only while the DisableBuyFromLimbo feature flag is set.
    /// </summary>
    public bool canGetFromLimbo()
    {
        if (GlobalDataContainer.It.featuresFlagsController.Get(FeatureFlag.DisableBuyFromLimbo)) return false;
        return true;
    }

    /// <summary>
    /// Unlike EjectFromBuidling, this ends use of only the first construction found to hold the
    /// sim, through setUseAsOverFor, and then stops.
    /// </summary>
    public void RemoveFromBuildings()
    {
        List<ConstructionObject> constructions = GlobalDataContainer.It.constrMgr.constructions;
        for (int i = 0; i < constructions.Count; i++)
        {
            int usageIndex = constructions[i].getUserSlotIndex(stateController);
            if (usageIndex != -1)
            {
                constructions[i].setUseAsOverFor(usageIndex, true);
                break;
            }
        }
    }

    /// <summary>
    /// Reverses setLimboState. It resets needs and trait multipliers, places the sim at a random
    /// start position, clears both limbo timers and takes one sim off CharactersInLimbo.
    /// </summary>
    public virtual void returnFromLimbo()
    {
        IsInLimbo = false;
        CantWalkToTask = false;
        modifiers.clearOnLimboModifiers();
        needsControl.setInitValues(charParams);
        characterTraits.resetTraitMul();
        charParams.resetTraitMul();

        Vector2Int initPos = GlobalDataContainer.It.charsInstancer.getRandomStartPos();
        setMapPosition(initPos.x, initPos.y);
        setGlobalPosition(new Vector2(initPos.x, initPos.y));

        ToLimboTimer = 0f;
        InLimboTimer = 0f;
        stateController.animControl.backFromLimbo();
        stateController.cloudContol.ReturnFromLimboHandler();
        GlobalDataContainer.It.charsInstancer.CharactersInLimbo--;
        charsMgr.updateCharactersCounter();
    }

    public virtual void addCommand(PriorityCommand c, bool cancelAll = false, bool cancelTheSameActionsInRow = false)
    {
        stateController.addCommand(c, cancelAll, cancelTheSameActionsInRow);
    }

    /// <summary>
    /// Each call adds another subscription to the walker and controller events. Trait multipliers
    /// are reset before values are imported from charParams, and modifiers.c and sinnerSin are set
    /// before modifiers.init runs. Nothing after the subscriptions happens when charParams is null.
    /// </summary>
    public void setInitParams()
    {
        stateController.walker.OnWalkStarted += WalkStarted;
        stateController.OnControllerStateReset += ControllerStateReset;

        if (charParams != null)
        {
            charParams.resetTraitMul();
            characterTraits.importValuesFromParams(charParams);
            characterTraits.resetTraitMul();
            characterValuesSpeed.importFromCharParams(charParams);

            stateController.currentCommand = null;
            needsControl.setInitValues(charParams);
            visualController.resolve(charParams);
            visualController.initHat(this);
            visualController.initMask(this);
            
            modifiers.c = stateController;
            modifiers.sinnerSin = charParams.sin;

            modifiers.init();

            setSkin();
            censorControl.setCharParams(charParams);
            censorControl.updateCensorshipByOutfit();
            CreateAudioController();
            ToLimboTimer = 0f;
        }
    }

    /// <summary>
    /// Treated as male unless charParams exists and says WOMAN, so a missing charParams counts as
    /// male.
    /// </summary>
    public bool isMale()
    {
        return !(charParams != null && charParams.sex == CharacterParameters.Sex.WOMAN);
    }

    public bool isInAnyCriticalState()
    {
        return needsControl.isInAnyCriticalState();
    }

    /// <summary>
    /// Always false for the three providing roles. For any other role, needsControl decides.
    /// </summary>
    public bool isInCriticalStateWithSkipsFromLegends(BaseConstruction.BuildingRole buildingRole)
    {
        return
            buildingRole != BaseConstruction.BuildingRole.PROVIDE &&
            buildingRole != BaseConstruction.BuildingRole.MANUFACTURE_PROVIDE &&
            buildingRole != BaseConstruction.BuildingRole.PRODUCTION_PROVIDE &&
            needsControl.isInCriticalStateWithSkipsFromLegends(buildingRole);
    }

    /// <summary>
    /// Updates the transform and the state controller's stored position together so the two stay in
    /// step.
    /// </summary>
    public virtual void setGlobalPosition(Vector3 globalPos)
    {
        transformCached.position = globalPos;
        stateController.CurrentPosition = globalPos;
    }

    public virtual void setMapPosition(int x, int y)
    {
        stateController.CurrentMapPosition = new Vector2Int(x, y);
    }

    public int MapPositionX
    {
        get
        {
            return stateController.CurrentMapPosition.x;
        }
    }

    public int MapPositionY
    {
        get
        {
            return stateController.CurrentMapPosition.y;
        }
    }

    /// <summary>
    /// Stops one cookie's own effect and undoes what ConsumeCookie added for that id. When no
    /// cookie is left active, the sim is taken out of the emitters list.
    /// </summary>
    private void DisableCookieEffect(int id)
    {
        isCookieEmitter[id] = false;
        if (!isCookieEmitter.Any(e => e))
        {
            charsMgr.emitters.Remove(this);
        }
        cookiesEffectTimers[id] = 0;
        if (id == 0)
        {
            characterValuesSpeed.ConstructingSinMultiplier -= 0.25f;
            characterValuesSpeed.DeconstructingSinMultiplier -= 0.25f;
            characterValuesSpeed.DiggingSinMultiplier -= 0.25f;
            characterValuesSpeed.NeedsMultiplier += 0.25f;
        }
        else if (id == 1)
        {
            characterValuesSpeed.ConstructingSinMultiplier -= 0.25f;
            characterValuesSpeed.DeconstructingSinMultiplier -= 0.25f;
            characterValuesSpeed.DiggingSinMultiplier -= 0.25f;
            this.charParams.walkSpeed = this.charParams.walkSpeed - 1;
            needsControl.needs[3].currentNeedMultiplier += 0.25f;
            // For cookie 1, ending the effect also lowers every need value by 200.
            for (int i = 0; i < needsControl.needs.Count; i++)
            {
                needsControl.needs[i].currentNeedValue -= 200f;
            }
        }
        else if (id == 2)
        {
            characterValuesSpeed.ConstructingSinMultiplier -= 0.25f;
            characterValuesSpeed.DeconstructingSinMultiplier -= 0.25f;
            characterValuesSpeed.DiggingSinMultiplier -= 0.25f;
            // Sets the walk speed back to 2, the base value that UpdateCookiesEffects adds its
            // boost to.
            this.charParams.walkSpeed = 2;
        }
        else if (id == 4)
        {
            needsControl.sanityController.DecreasingMultiplier -= 0.25f;
            needsControl.needs[2].currentNeedMultiplier += 0.5f;
        }
        Debug.Log("DISABLED COOKIE NR: " + id);
    }

    /// <summary>
    /// Counts down the timer for one cookie. While cookie 2 is active, every third frame the walk
    /// speed is set to 2 plus the Manhattan distance from (50, 50) divided by 50, e.g. 3 at (25,
    /// 25) and 4 at (0, 0).
    /// </summary>
    private void UpdateCookiesEffects(int id, float fixedDelta)
    {
        cookiesEffectTimers[id] -= fixedDelta;

        if (isCookieEmitter[2] && Time.frameCount % 3 == 0)
        {
            float OgBoost = (Math.Abs(50 - this.gameObject.transform.position.x) + Math.Abs(50 - this.gameObject.transform.position.y)) / 50;
            this.charParams.walkSpeed = 2 + OgBoost;
        }
    }

    /// <summary>
    /// While in limbo only InLimboTimer advances. Otherwise each tick runs the limbo check, cookie
    /// timers, the torture level scaling of needs, returning to a remembered construction, the
    /// needs update and then cookie auras, in that order.
    /// </summary>
    public override void onFixedUpdate(float fixedDelta)
    {
        if (IsInLimbo)
        {
            InLimboTimer += fixedDelta;
            return;
        }

        base.onFixedUpdate(fixedDelta);
        if (checkForLimbo(fixedDelta))
        {
            setLimboState(false);
        }

        // A timer above zero keeps the effect running, and a timer below zero ends it.
        for (int i = 0; i < 5; i++)
        {
            if (isCookieEmitter[i] && cookiesEffectTimers[i] > 0)
            {
                UpdateCookiesEffects(i, fixedDelta);
            }
            else if (isCookieEmitter[i] && cookiesEffectTimers[i] < 0)
            {
                DisableCookieEffect(i);
            }
        }


        // Scales how fast needs change while the sim is using a TORTURE building whose level is
        // not 1. For level 3, tortureBiggerLevelPerc_Needs[1] is used; for level 0,
        // simBiggerLevelPerc_Needs[0] is used.
        float multConsequences = 1f;
        if (stateController.CurrentConstruction != null && stateController.commands.Count > 0 && 
            stateController.commands[0].getCommandType() == CommandType.USE && 
            stateController.CurrentConstruction.construct.role == BaseConstruction.BuildingRole.TORTURE)
        {
            int lvl = stateController.CurrentConstruction.construct.constructionLevel;
            int neededLvl = 1;
            if (lvl != neededLvl)
            {
                if (lvl > neededLvl)
                {
                    HellSettings set = GlobalDataContainer.It.mainSettings;
                    int lvlIndx = lvl - neededLvl - 1;
                    float perc = set.tortureBiggerLevelPerc_Needs[lvlIndx];

                    multConsequences *= perc;
                }
                else
                {
                    HellSettings set = GlobalDataContainer.It.mainSettings;
                    int lvlIndx = neededLvl - lvl - 1;
                    float perc = set.simBiggerLevelPerc_Needs[lvlIndx];

                    multConsequences *= perc;
                }
            }
        }

        // An idle sim with no queued commands and a remembered construction is sent back to it,
        // provided its needs allow work and the building has enough resources. TORTURE buildings
        // skip the resource check.
        if (stateController.isInBrainState())
        {
            if (stateController.currentReturnToConstruction != null)
            {
                if (stateController.commands == null || stateController.commands.Count == 0)
                {
                    ConstructionObject usedConstruction = stateController.currentReturnToConstruction;
                    bool isUsedPersonateTask = usedConstruction.construct.role == BaseConstruction.BuildingRole.TORTURE;
                    if (!stateController.character.needsControl.isWorkingBlockedByNeeds() && (stateController.currentReturnToConstruction.isEnoughResourcesToUseConstruction() || isUsedPersonateTask))
                    {
                        List<Vector2> personateTask = stateController.tryFindPath((Vector2)this.stateController.CurrentPosition, usedConstruction.pos);
                        // If no path exists and the building belongs to one of the three providing
                        // roles, the slot is freed, the remembered building is forgotten and the
                        // node map is rebuilt.
                        if(personateTask == null)
                        {
                            int usageIndex = usedConstruction.getUserSlotIndex(stateController);
                            if (usageIndex != -1)
                            {
                                ConstructionObject.CharUsingConstruct userContainer = usedConstruction.getUserAtSlot(usageIndex);
                                if (userContainer.construction.construct.role == BaseConstruction.BuildingRole.PROVIDE ||
                                    userContainer.construction.construct.role == BaseConstruction.BuildingRole.MANUFACTURE_PROVIDE ||
                                    userContainer.construction.construct.role == BaseConstruction.BuildingRole.PRODUCTION_PROVIDE)
                                {
                                    userContainer.slotState = ConstructionObject.CharUsingConstruct.State.Empty;
                                    stateController.currentReturnToConstruction = null;
                                    stateController.cancelAllCommands();
                                    stateController.pathFindSystem.updateNodeMap();
                                }
                            }
                        }
                        else
                        {
                            // If a path exists, a building for the sim's bad and critical needs is
                            // looked for first. The sim goes back to the remembered construction
                            // only when none is found.
                            UrgentNeedMiddleware urgentNeedMiddleware = GlobalDataContainer.It.tasksController.urgentNeedsMiddleware as UrgentNeedMiddleware;
                            ConstructionObject construction = null;

                            if (urgentNeedMiddleware != null)
                            {
                                List<CharacterNeedObject> personateNeeds = urgentNeedMiddleware.GetPossibleBadStateNeeds(this);
                                personateNeeds.AddRange(urgentNeedMiddleware.GetPossibleCriticalStateNeeds(this));

                                construction = urgentNeedMiddleware.GetBuildingForNeeds(personateNeeds, this);
                            }

                            if (construction == null)
                            {
                                stateController.cancelAllCommands();
                                GlobalDataContainer.It.charsMgr.useConstruction(usedConstruction, this, -1);
                            }
                        }

                    }
                }
            }
        }
        
        // Needs advance by the tick length scaled by the torture level factor computed above.
        needsControl.updateNeeds(fixedDelta * multConsequences);
        // Reassigned from the needs controller every tick, replacing whatever value it held
        // before.
        characterValuesSpeed.NeedsMultiplier = needsControl.CalculateWorkMultiplier();
        modifiers.updateModifiers(fixedDelta);

        // isInActiveAura is rebuilt from scratch each tick by the emitter scan below.
        for(int i = 0; i < isAffectedByCookieAura.Length; i++)
        {
            isInActiveAura[i] = false;
        }

        // Every other emitter within the square range marks its active cookie ids and grants an
        // aura bonus the first time. An emitter that is out of range disables any aura ids not yet
        // marked so far in this scan.
        for (int i = 0; i < GlobalDataContainer.It.charsMgr.emitters.Count; i++)
        {
            if (GlobalDataContainer.It.charsMgr.emitters[i] != this)
            {
                if (IsInSquaredDistance(GlobalDataContainer.It.charsMgr.emitters[i].transform, cookieRange))
                {
                    for (int j = 0; j < isAffectedByCookieAura.Length; j++)
                    {
                        if (GlobalDataContainer.It.charsMgr.emitters[i].isCookieEmitter[j])
                        {
                            isInActiveAura[j] = true;

                            if (!isAffectedByCookieAura[j])
                            {
                                GrantCookieAuraBonus(j);
                            }
                        }
                    }
                }
                else
                {
                    for (int k = 0; k < isAffectedByCookieAura.Length; k++)
                    {
                        if(isAffectedByCookieAura[k] && !isInActiveAura[k])
                        {
                            DisableCookieAuraEffect(k);
                        }
                    }
                }
            }
        }

    }

    private void DisableCookieAuraEffect(int id)
    {
        if (id == 0)
        {
            characterValuesSpeed.NeedsMultiplier += 0.25f;
        }
        Debug.Log($"{id} : bonus disabled");
    }

    /// <summary>
    /// Only cookie 0 changes a value, lowering NeedsMultiplier by 0.25. The flag is set for any id,
    /// so the bonus is only granted again once that flag is cleared.
    /// </summary>
    private void GrantCookieAuraBonus(int id)
    {
        if (id == 0)
        {
            characterValuesSpeed.NeedsMultiplier -= 0.25f;
        }
        isAffectedByCookieAura[id] = true;
        Debug.Log($"{id} : bonus");
    }

    /// <summary>
    /// Checks an axis-aligned square, not a circle: with range 10, offsets of 8 and 9 pass even
    /// though the straight-line distance is about 12.
    /// </summary>
    private bool IsInSquaredDistance(Transform pos, int range)
    {
        return Math.Abs(pos.position.x - this.gameObject.transform.position.x) <= range && Math.Abs(pos.position.y - this.gameObject.transform.position.y) <= range;
    }

    /// <summary>
    /// Straight-line version of the range check: the square root of dx squared plus dy squared,
    /// compared with range.
    /// </summary>
    private bool IsInDistance(Transform pos, int range)
    {
        return Math.Sqrt((Math.Pow((pos.position.x - this.gameObject.transform.position.x), 2) + Math.Pow((pos.position.y - this.gameObject.transform.position.y), 2))) <= range;
    }
    /// <summary>
    /// True during the countdown, while the sim is out of limbo and ToLimboTimer has started.
    /// </summary>
    public bool waitingForLimbo()
    {
        if (!IsInLimbo && ToLimboTimer > 0f)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The countdown only runs when every need is critical or sanity is at or below zero; otherwise
    /// it is reset. It pauses, without resetting, while the sim is inside a construction, and it
    /// reports true once it reaches moveToLimboTimer.
    /// </summary>
    private bool checkForLimbo(float delta)
    {
        if (!needsControl.isAllInCriticalState() && needsControl.SanityValue > 0f)
        {
            ToLimboTimer = 0f;
            stateController.cloudContol.setWaitForLimbo(false);
            return false;
        }

        if (stateController.isInConstruction())
        {
            return false;
        }
        ToLimboTimer += delta;
        if (ToLimboTimer >= GlobalDataContainer.It.mainSettings.moveToLimboTimer)
        {
            stateController.cloudContol.setWaitForLimbo(false);
            return true;
        }

        stateController.cloudContol.setWaitForLimbo(true);
        return false;

    }

    /// <summary>
    /// Only reloads the sim list slots; the limbo move is handled by setLimboState.
    /// </summary>
    public virtual void die()
    {
        GlobalDataContainer.It.charsMgr.simList.loadSlots();
    }

    /// <summary>
    /// Returns true only when a critical need's block list in the settings contains the command.
    /// needs[0] to needs[3] are checked against the evacuation, hunger, thirst and tiredness lists
    /// in that order.
    /// </summary>
    public bool canUseCommand(CommandType command)
    {
        if (!needsControl.isInAnyCriticalState())
        {
            return false;
        }

        List<CharacterNeedObject> needs = needsControl.needs;
        HellSettings set = GlobalDataContainer.It.mainSettings;
        if (needs[0].isInCriticalState() && set.onEvacuationBlock.Contains(command))
        {
            return true;
        }
        if (needs[1].isInCriticalState() && set.onHungerBlock.Contains(command))
        {
            return true;
        }
        if (needs[2].isInCriticalState() && set.onThirstBlock.Contains(command))
        {
            return true;
        }
        if (needs[3].isInCriticalState() && set.onTirednessBlock.Contains(command))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The role argument is not used; only the needs block and ActionBlockedAll decide the result.
    /// </summary>
    public bool cenWorkAs(BaseConstruction.BuildingRole constructRole)
    {
        return !needsControl.isWorkingBlockedByNeeds() && !ActionBlockedAll;
    }

    public void StartConstructing()
    {
        OnStartedConstructing.Invoke();
    }

    public void StartFalling()
    {
        OnStartedFalling.Invoke();
    }

    public void StartUsingConstruction(ConstructionObject constructionObject)
    {
        OnStartedUsingConstruction.Invoke(constructionObject);
    }

    public void StartDigging(bool useShovel)
    {
        OnStartedDigging.Invoke(useShovel);
    }

    public void Selected()
    {
        OnSelected.Invoke();
    }

    public void BuildingUseOver()
    {
        OnBuildingUseOver.Invoke();
    }

    public void WalkStarted(List<Vector2> path)
    {
        OnWalkStarted.Invoke(path);
    }

    public void ControllerStateReset()
    {
        OnControllerStateReset.Invoke();
    }

    public string GetNotificationDisplayName()
    {
        return charParams.GetSimName();
    }

    public Vector2 GetNotificationPosition()
    {
        return stateController.CurrentPosition;
    }

    public Transform GetFollowTransform()
    {
        return transform;
    }

    /// <summary>
    /// Raises the Blood trait: by 2 when withSkillProgress is true, otherwise by 2 for each eaten
    /// apple. With skill progress, every skill below level 3 gets 10 percent of the progress gap to
    /// its next level, at least one step.
    /// </summary>
    public void UpdateEwaEffect(bool withSkillProgress)
    {
        if (this.EwaEatenApples > 0)
        {
            int bloodTrait = -1;
            for (int i = 0; i < this.characterTraits.traits.Length; ++i)
            {
                if (this.characterTraits.traits[i].subTraitName.Equals("Blood"))
                {
                    bloodTrait = i;
                    break;
                }
            }
            if (bloodTrait != -1)
            {
                if (withSkillProgress)
                {
                    this.characterTraits.changeTraitValue(bloodTrait, (int)(this.characterTraits.getTraitsValue(bloodTrait) + 2.0f));
                }
                else
                {
                    this.characterTraits.changeTraitValue(bloodTrait, (int)(this.characterTraits.getTraitsValue(bloodTrait) + this.EwaEatenApples * 2.0f));
                }
            }
            if (withSkillProgress)
            {
                for (int i = 0; i < CharacterModifiers.CharacterSkills.possibleList.Length; ++i)
                {
                    CharacterUsedSkill skill = this.modifiers.Skills.findSkillOfType(CharacterModifiers.CharacterSkills.possibleList[i]);
                    if (skill != null)
                    {
                        int apples = 0;
                        if (skill.SkillLevel < 3)
                        {
                            if (skill.SkillLevel > 0)
                            {
                                // Example: with progressMax 50 and 120 at level 1, the gap is 70,
                                // so the skill gets 7 progress steps.
                                int prevLevel = skill.Skill.progressMax[(skill.SkillLevel - 1)];
                                int nextLevel = skill.Skill.progressMax[skill.SkillLevel];
                                apples = (int)(0.1f * (nextLevel - prevLevel));
                            }
                            else
                            {
                                apples = (int)(0.1f * skill.Skill.progressMax[0]);
                            }
                            apples = Mathf.Max(1, apples);
                            for (int j = 0; j < apples; ++j)
                            {
                                skill.IncreaseProgress();
                            }
                        }
                    }
                }
            }
        }
        // Walk speed is multiplied by 1.25 on each call made while exactly 10 apples have been
        // eaten.
        if (this.EwaEatenApples == 10)
        {
            this.stateController.walker.moveSpeed *= 1.25f;
        }
        // Above 25 apples, each call multiplies every need's legend multiplier by 0.75 again.
        if (this.EwaEatenApples > 25)
        {
            for (int i = 0; i < needsControl.needs.Count; ++i)
            {
                needsControl.needs[i].NeedMultiplierLegend *= 0.75f;
            }
        }
        if (this.EwaEatenApples == 10 || this.EwaEatenApples == 25 || this.EwaEatenApples == 50)
        {
            GlobalDataContainer.It.charsMgr.ReplaceEwa(this);
        }
    }
    /// <summary>
    /// With the SpikedTools perk active, digging has a 5 percent chance and constructing a 25
    /// percent chance to give 1 SUFFERING. When both flags are set, either roll succeeding is
    /// enough, about 28.75 percent, and the reward is still 1.
    /// </summary>
    public void SpikedToolsBonus(bool dig, bool construct)
    {
        if (GlobalDataContainer.It.hellProgressController.IsPerkActive(HellProgressPerkName.SpikedTools))
        {
            int multiplier = 0;
            if (dig)
            {
                if (UnityEngine.Random.value <= 0.05f)
                {
                    multiplier = 1;
                }
            }

            if (construct)
            {
                if (UnityEngine.Random.value <= 0.25f)
                {
                    multiplier = 1;
                }
            }

            if (multiplier > 0)
            {
                ResourcesController user = GlobalDataContainer.It.resourcesControl;
                user.resourceData.add(ResourceType.SUFFERING, multiplier);
                user.updateUI();
            }
        }
    }
    /// <summary>
    /// Shows floating text such as "+5 name" one unit above the sim. Negative values keep their
    /// minus sign, and the cast cuts off fractions, so 2.7 shows as 2.
    /// </summary>
    public void AddResourceInfo(ResourceType type, float value)
    {
        ResourcesController controller = GlobalDataContainer.It.resourcesControl;
        string name = "";
        string resName = controller.resourceData.getResourceName(type);
        if (value > 0)
        {
            name = "+";
        }
        name += ((int)value) + " " + resName;
        MyTextAnim.addProductInfoText(this.stateController.animControl.transform.position + Vector3.up, name);
    }
    /// <summary>
    /// Builds floating 3D texts through the shared text animation manager; passing -1 as a speed
    /// leaves that animation out.
    /// </summary>
    public class TextAnim
    {
        /// <summary>
        /// Passes -1 for movement and colour, so only the scale animation runs: 0.1 to full size at
        /// speed 1.5, with a lifetime of 2.
        /// </summary>
        public void addProductInfoText(Vector2 pos, string text)
        {
            int size = GlobalDataContainer.It.mainSettings.fontSizeForManufatureInfo;
            TMPro.TMP_FontAsset font = GlobalDataContainer.It.mainSettings.productInBuildingCreatedFont;
            addTextAnim(pos, text, -1, 1.5f, -1, Color.white, Color.white, size, 2, font);
        }

        protected TextElement addTextAnim(Vector2 pos, string value, float speedMove, float speedScale, float speedColor, Color start, Color end, int startSize, float lifeTime, TMPro.TMP_FontAsset font, GameObject child = null)
        {
            // The text appears 0.2 above the given point, and movement, when used, goes from 0.5
            // to 1.5 above it.
            Vector3 possition = new Vector3(pos.x, pos.y + 0.2f, 0);
            TextElement t = GlobalDataContainer.It.textAnimManager.CreateTextElement(TextType.Text3D, value, possition, start, startSize, lifeTime, child);
            TMPro.TextMeshPro nativeText = (TMPro.TextMeshPro)t.getNativeText();
            nativeText.alignment = TMPro.TextAlignmentOptions.Center;
            nativeText.font = font;
            // A high sorting order so the text draws above the sprites around it.
            nativeText.sortingOrder = 3000;
            if (speedMove != -1)
            {
                TextAnimationMovement move = new TextAnimationMovement();
                move.SetAnimationSpeed(speedMove);
                move.SetLoops(LoopType.Restart, 1);
                move.SetStartPosition(new Vector3(pos.x + 0.5f, pos.y + 0.5f, 0));
                move.SetEndPosition(new Vector3(pos.x + 0.5f, pos.y + 1.5f, 0));
                t.AddOnShowAnimation(move);
            }
            if (speedScale != -1)
            {
                TextAnimationScale scale = new TextAnimationScale();
                scale.SetAnimationSpeed(speedScale);
                scale.SetLoops(LoopType.Restart, 1);
                scale.SetStartScale(new Vector3(0.1f, 0.1f, 0.1f));
                scale.SetEndScale(new Vector3(1f, 1f, 1f));
                t.AddOnShowAnimation(scale);
            }
            if (speedColor != -1)
            {
                TextAnimationColor color = new TextAnimationColor();
                color.SetAnimationSpeed(speedColor);
                color.SetEndColor(end);
                color.SetLoops(LoopType.Yoyo, 2);
                t.AddOnShowAnimation(color);
            }
            t.OnShowAnimation();
            return t;
        }
    }

    /// <summary>
    /// The three work point multipliers default to 1, which leaves work points unscaled.
    /// </summary>
    public float WorkPointDiggingMultiplier = 1.0f;
    public float WorkPointConstructingMultiplier = 1.0f;
    public float WorkPointDeconstructingMultiplier = 1.0f;

    public float SufferingBonusMultiplier = 1.0f;

    public int CortesSufferingSum;
    public TextElement CortesText;

    public int EwaAppleSpawnTime;
    /// <summary>
    /// UpdateEwaEffect reads this count and acts at 10, above 25 and at 50 apples.
    /// </summary>
    public int EwaEatenApples;

    public bool ExpandingColdActive;
    public bool ColdPlaceActive;

    public float TheyThinkTheyCanEscapeMultiplier;
    public float ImGladImNotThatGuyMultiplier;

    public CharacterAudioController audioController;
    public int VOtype;
}
