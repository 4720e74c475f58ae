/*
 * Runs a character's movement and state on each physics tick. It checks whether the cell under the
 * character can hold it. If not, the rigidbody turns dynamic and the controller switches to the
 * fall state; on landing the body goes back to kinematic. Each tick also advances path walking and
 * recomputes the grid cell from the world position. The map reference used by the tick is set in
 * init, which also sizes two per-cell flag lists that cache path-query results until
 * clearCheckedFields resets them. Other members link the character to construction slots and
 * commands, and update collider and animation state when the state changes.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Experimental.U2D.Animation;

using Random = UnityEngine.Random;

public class CharacterStateController : StateController {
    
    /// <summary>
    /// Starts as an empty lambda so changeControllerState can call it without a null check; it
    /// fires each time the state switches to brainState.
    /// </summary>
    public Action OnControllerStateReset = () => { };

    /// <summary>
    /// (-1,-1) means no dig is active; isDigging treats any other coordinate as an active dig.
    /// </summary>
    public Vector2 DigPosition { get; set; } = new Vector2(-1, -1);
    public Vector2 TempDigPosition { get; set; }
    public Vector2 WalkToPosition { get; set; }
    [Header("Character")]
    public MapDigger digger;
    public AStarSystem pathFindSystem;
    public Vector2 CurrentPosition { get; set; }
    public Vector2Int CurrentMapPosition { get; set; }
    public ConstructionObject CurrentConstruction { get; set; }
    public Vector2 ConstructPoint { get; set; }
    public Character character;
    public Rigidbody2D rigid;
    public CharacterVisualControl visualControl;
    public CharacterAnimController animControl;
    public CloudsControl cloudContol = new CloudsControl();
    public Animator OnFireAnimator;

    /// <summary>
    /// One flag per map cell, set once a path query targeting that cell has run; the flag at the
    /// same index in checkedFieldsAbleToPass records whether that query succeeded. Both lists are
    /// indexed as columnsCount * x + y.
    /// </summary>
    public List<bool> checkedFields = new List<bool>();
    public List<bool> checkedFieldsAbleToPass = new List<bool>();

    [Header("Gravity Physics")]
    protected bool isF;
    protected bool isG;
    protected Vector2 currentPosG;
    public bool IsGrounded { get { return isG; } set { isG = value; } }
    public bool IsFalling { get { return isF; } set { isF = value; } }

    public CharacterCatcher Catcher { get { return catcher; } set { catcher = value; } }
    private CharacterCatcher catcher;
    private MapDataInfo mapInfo;
    private Collider2D colliderChar;

    public ConstructionObject currentReturnToConstruction;
    private Vector2 lastPos;
    public PathWalker walker = new PathWalker();
	public bool isInLimbo;
    private int i;

	public int CharUseIndex { get { return charUseIndex; } set { charUseIndex = value; } }
    private int charUseIndex = -1;

    public ConstructionObject constructionOccupiedUsedForTaskControlller;

    [Header("States")]
    public State fallState;

    /// <summary>
    /// Hashed once per instance so stopUsingConstruction does not hash the parameter name on every
    /// call.
    /// </summary>
    int _usingConstrHash = Animator.StringToHash("isUsingConstruction");

    /// <summary>
    /// base.init always runs, but the block below runs only while inited is false. inited is set
    /// partway through the block; the remaining steps still run because the check has already
    /// passed.
    /// </summary>
    public override void init() {
        base.init();
        if (!inited) {
            walker.mapInfo = GlobalDataContainer.It.mapInfo;
            IsGrounded = true;
            IsFalling = false;
            // Without charParams the walker keeps its own default moveSpeed.
            if (character.charParams != null) {
                walker.moveSpeed = character.charParams.walkSpeed;
            }
            mapInfo = GlobalDataContainer.It.mapInfo;
            lastPos = transformCached.position;

            inited = true;
            colliderChar = GetComponent<Collider2D>();
            character.setInitParams();
            cloudContol.init();
            
            checkedFields.Clear();
            checkedFieldsAbleToPass.Clear();

            // For example, a map with 10 columns and 8 rows gives 80 entries in each list. The
            // lists must match the map size because tryFindPath and tryFindPathLength index them
            // directly.
            int fieldsCounter = GlobalDataContainer.It.mapInfo.map.columnsCount * GlobalDataContainer.It.mapInfo.map.rowsCount;
            for (int i = 0; i < fieldsCounter; i++) {
                checkedFields.Add(false);
                checkedFieldsAbleToPass.Add(false);
            }
        }
    }

    /// <summary>
    /// With i and j each running from -1 to 1 and i == j skipped, six cells are tested: (-1,0),
    /// (-1,1), (0,-1), (0,1), (1,-1) and (1,0). The centre and the (-1,-1) and (1,1) corners are
    /// not tested. Returns false at the first non-empty cell.
    /// </summary>
    public bool checkNeighborsEmpty(Vector2 pos) {
        for (int i = -1; i < 2; i++) {
            for (int j = -1; j < 2; j++) {
                if (i != j) {
                    if (!checkFieldEmpty(new Vector2(pos.x + i, pos.y + j))) return false;
                }

            }
        }
        return true;
    }

    public bool checkFieldEmpty(Vector2 pos) {
        // For example, with columnsCount 10, pos (3.7, 4.2) truncates to (3,4) and gives index 34.
        int indx = ((int)pos.x * GlobalDataContainer.It.mapInfo.map.columnsCount) + (int)pos.y;
        return GlobalDataContainer.It.mapInfo.map.grid[indx].isEmpty();
    }

    /// <summary>
    /// Scans every construction with a providing role and marks the slot this controller holds, if
    /// any, as Empty. It is called on landing from a fall, so seats reserved before the fall are
    /// released.
    /// </summary>
    public void removeSimFromNeedSlots() {
        foreach (ConstructionObject o in GlobalDataContainer.It.constrMgr.constructions) {
            if (o.construct == null) continue;
            if (o.construct.role == BaseConstruction.BuildingRole.MANUFACTURE_PROVIDE || o.construct.role == BaseConstruction.BuildingRole.PROVIDE || o.construct.role == BaseConstruction.BuildingRole.PRODUCTION_PROVIDE) {
                int seatIndex = o.getUserSlotIndex(this);
                if (seatIndex != -1) {
                    o.getUserAtSlot(seatIndex).slotState = ConstructionObject.CharUsingConstruct.State.Empty;
                }
            }
        }
    }
    public void clearCheckedFields() {
        int fieldsCounter = GlobalDataContainer.It.mapInfo.map.columnsCount * GlobalDataContainer.It.mapInfo.map.rowsCount;
        // Uses the field i as the loop counter rather than a local.
        for (i = 0; i < fieldsCounter; i++) {
            checkedFields[i] = false;
            checkedFieldsAbleToPass[i] = false;
        }
    }

    public void checkForLadder() {
        animControl.setBoolOnLadder(mapInfo.map.isLadderAt(CurrentPosition));
    }

    public virtual void setCollider() {
        // Runs after every state change, so the collider follows the new state's
        // isColliderActiveInThisState flag.
        colliderChar.enabled = currentState.isColliderActiveInThisState;
    }

    /// <summary>
    /// Expects CurrentConstruction to be set. A REPLACE_SINNER construction hands the character to
    /// the hell progress controller and returns false without taking a slot; every other role
    /// returns what addUser reports for the requested slot.
    /// </summary>
    public virtual bool setAsUsingConstruction(int slot) {
        if (CurrentConstruction.construct.role == BaseConstruction.BuildingRole.REPLACE_SINNER) {
            GlobalDataContainer.It.hellProgressController.RunReplace(this.character);
            return false;
        }

        return CurrentConstruction.addUser(this, slot);
    }

    public virtual void stopUsingConstruction() {
        animControl.group.enabled = true;
        animControl.setAddtionalOffset(0);
        animControl.charAnimator.SetBool(_usingConstrHash, false);
        LastCommandFullyDone = true;


        // The null-conditional calls let this run when no construction is held; the animation
        // reset above runs either way.
        CurrentConstruction?.RemoveModifierLockTime(character);
        CurrentConstruction?.removeUser(this, false);
        CurrentConstruction = null;
    }

    public virtual bool canBeSelected() {
        return currentState.canCharacterBeSelectedInThisState;
    }

    /// <summary>
    /// Sets returnCommandToPool_ and calls updateCommands only when a current command exists.
    /// </summary>
    public void resetCommandState() {
        returnCommandToPool_ = true;
        if (currentCommand != null) {
            updateCommands();
        }
    }

    /// <summary>
    /// Never falls while in a USING_CONSTRUCT state. When the character cannot stand, it falls
    /// unless the current command is a group whose last BUILD sub-command targets a construct with
    /// constructionID 1.
    /// </summary>
    public virtual bool shouldWeFall() {
        if (currentState != null) {
            if (currentState.stateType == State.StateType.USING_CONSTRUCT) {
                return false;
            }
        }
        if (!canStandAtCurrent()) {
            if (currentCommand != null) {
                if (currentCommand is GroupPriorityCommand) {
                    Command_Construct construct = null;
                    PriorityCommand[] pComms = ((GroupPriorityCommand)currentCommand).commandsList;
                    foreach (PriorityCommand p in pComms) {
                        if (p.getCommandType() == CommandType.BUILD) {
                            construct = p as Command_Construct;
                        }
                    }
                    if (construct != null) {
                        if (construct.construction.construct.constructionID == 1) {
                            return false;
                        }
                    }
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// If the map rejects the current cell, the cell directly below is accepted when it is a valid
    /// index and is ground. For example, at (5,3) a failed check falls back to whether (5,2) is
    /// ground.
    /// </summary>
    public virtual bool canStandAtCurrent() {
        bool a = mapInfo.map.canStandAt(CurrentMapPosition.x, CurrentMapPosition.y);
        if (!a) {
            if (mapInfo.map.isValidIndex(CurrentMapPosition.x, CurrentMapPosition.y - 1)) {
                return mapInfo.map.GetCellAt(CurrentMapPosition.x, CurrentMapPosition.y - 1).isGround();
            }
        }
        return a;
    }

    public Vector2Int getMapPosition(Vector2 input) {
        // x uses Mathf.RoundToInt, which rounds halves to even; y adds 0.5 and truncates toward
        // zero. For example, (2.5, 3.4) gives (2,3), (3.5, 3.6) gives (4,4), and y -0.7 gives 0.
        return new Vector2Int(Mathf.RoundToInt(input.x), (int)(input.y + 0.5f));
    }

    /// <summary>
    /// CurrentMapPosition is recomputed only at the end, so shouldWeFall and the landing check in
    /// this tick use the cell from the previous tick.
    /// </summary>
    public override void onFixedUpdate(float delta) {

        if (character.IsInLimbo) return;

        base.onFixedUpdate(delta);
        checkForLadder();


        if (currentState == brainState) {
            // Cloud updates only run while idle in brainState.
            cloudContol.updateCloud(delta, character.CantWalkToTask);
        }

        if (shouldWeFall()) {
            if (!IsFalling) {
                var pos = mapInfo.map.GetCellAt(CurrentMapPosition.x, CurrentMapPosition.y);
                // A dark battle-royale cell teleports the character instead of starting a fall and
                // ends the tick, skipping the walking and position updates below.
                if (pos.battleRoyaleDark > 0) {
                    GlobalDataContainer.It.BattleRoyaleController.TeleportCharacterFromDarkField(character);
                    return;
                }
                IsGrounded = false;
                IsFalling = true;
                character.StartFalling();
                // Physics takes over from rest with gravity. The switch to fallState and the
                // command reset drop whatever was in progress.
                rigid.bodyType = RigidbodyType2D.Dynamic;
                rigid.gravityScale = 1;
                rigid.velocity = Vector2.zero;
                changeControllerState(fallState);
                returnCommandToPool_ = true;
                if (currentCommand != null) {
                    updateCommands();
                }
            }
        } else {
            IsGrounded = true;
        }

        if (IsFalling) {
            // canStandAtCurrent alone does not finish the landing; the body must also have dropped
            // below the cell's base y.
            if (canStandAtCurrent()) { // landed
                CurrentPosition = transformCached.position; // new current position

                if (CurrentPosition.y < CurrentMapPosition.y) {
                    // Because y is already below CurrentMapPosition.y, the clamp lifts it to
                    // exactly that row. For example, mapY 4 and y 3.92 give 4.
                    var yPos = Mathf.Clamp(CurrentPosition.y,(float) CurrentMapPosition.y, CurrentMapPosition.y + 1);
                    CurrentPosition = new Vector2(CurrentPosition.x, yPos);
                    transformCached.position = CurrentPosition;
                    // The body returns to kinematic so physics stops moving it. Then slots are
                    // released, a construction still being built or destroyed is dropped, the
                    // commands are cancelled and refreshed, and charsMgr is told the landing
                    // point.
                    rigid.bodyType = RigidbodyType2D.Kinematic;
                    rigid.gravityScale = 0;
                    rigid.velocity = Vector2.zero;
                    IsFalling = false;

                    removeSimFromNeedSlots();

                    if (CurrentConstruction != null) {
                        if (CurrentConstruction.status == ConstructionObject.ConstructionStatus.CONSTRUCTING || CurrentConstruction.status == ConstructionObject.ConstructionStatus.DESTROYING) {
                            CurrentConstruction = null;
                        }
                    }
                    cancelAllCommands();
                    updateCommands();

                    GlobalDataContainer.It.charsMgr.UpdateAllDigged(CurrentPosition);
                }
            } else {
                // While the character is in mid-air, physics moves the transform and the logical
                // position only mirrors it.
                CurrentPosition = transformCached.position; // new current position
            }
        }


        // The walker drives position only while grounded, and lastPos keeps the transform position
        // from before this step. Otherwise the position is read back from the transform.
        if (walker.IsWalking && IsGrounded) {
            CurrentPosition = walker.updateWalker(delta);
            lastPos = transformCached.position;
            transformCached.position = CurrentPosition;
        } else {
            CurrentPosition = transformCached.position;
        }


        CurrentMapPosition = getMapPosition(CurrentPosition);
        currentPosG = CurrentPosition;
    }

    private void Update() {
        // The fire animator runs at Timer.TimeScale, and at 0 while the time controller is paused.
        if (OnFireAnimator != null) {
            var animatorSpeed = 0f;
            if (!GlobalDataContainer.It.timeController.isPaused) {
                animatorSpeed = Timer.TimeScale;
            }
            OnFireAnimator.speed = animatorSpeed;
        }
    }


    public override void getNextCommand() {
        // A character off its column centre is first sent to walk to the centre before the base
        // class picks the next command.
        if (!isAlignedToMap()) {
            character.charsMgr.walkToCenter(character);
        }
        base.getNextCommand();
    }

    public override void changeControllerState(State newState) {
        // setCollider must follow base.changeControllerState, because it reads the updated
        // currentState.
        base.changeControllerState(newState);
        setCollider();
        if (newState != brainState) {
            cloudContol.onOtherStateChange();
        } else {
            OnControllerStateReset();
            cloudContol.onIdleStateChange();
        }
    }

    public virtual bool isAlignedToMap() {
        // Only x is checked, within 0.01. For example, x 5.005 on map column 5 counts as aligned.
        return Mathf.Abs(CurrentMapPosition.x - CurrentPosition.x) < 0.01f;
    }

    public virtual bool isDigging() {
        return DigPosition.x != -1 || DigPosition.y != -1;
    }

    public override void onChangeState(GameSystem.GameState newState) {
        base.onChangeState(newState);

        // Both animations pause in every game state other than PLAY.
        animControl.pauseAnimation(newState != GameSystem.GameState.PLAY ? true : false);
        character.PauseExtraDeathEffectsAnimation(newState != GameSystem.GameState.PLAY);
    }

    /// <summary>
    /// Cancels only the first USE command whose group's sub-command at index 1 targets obj, then
    /// stops. The casts assume every USE command is a group holding a Command_UsingConstruction at
    /// that index.
    /// </summary>
    public virtual void cancelCommand(ConstructionObject obj) {
        for (int i = 0; i < commands.Count; i++) {
            if (commands[i].getCommandType() == CommandType.USE) {
                if (((Command_UsingConstruction)((GroupPriorityCommand)commands[i]).commandsList[1]).construction == obj) {
                    cancelCommand(commands[i]);
                    return;
                }
            }
        }
    }

    public bool isInConstruction() {
        // True while a construction is held and its use by this controller is not over.
        return CurrentConstruction != null && !CurrentConstruction.isUseOver(this);
    }

    bool IsCommandQuick(CommandType type) {
        return (type == CommandType.WALK_TO_CENTER || type == CommandType.DIG || type == CommandType.BUILD || type == CommandType.DECONSTRUCT || type == CommandType.DESTROY);
    }

    /// <summary>
    /// Active digging outside brainState counts as quick. Otherwise only the first queued command
    /// is inspected. For a group, its first sub-command must be quick, or be a walk followed by a
    /// quick second sub-command. For a plain command, the same test uses the second queued command.
    /// For example, a group [WALK, DIG] gives true and [WALK, USE] gives false.
    /// </summary>
    public bool IsDoingSomethingQuick() {
        if (isDigging() && currentState != brainState) {
            return true;
        }

        if (commands == null || commands.Count == 0) {
            return false;
        }

        if (commands[0] is GroupPriorityCommand) {
            var groupPrioCommand = (GroupPriorityCommand)commands[0];
            var subCommands = groupPrioCommand.commandsList;
            if (subCommands.Length > 0) {
                CommandType firstSubCommand = subCommands[0].getCommandType();
                if (IsCommandQuick(firstSubCommand)) {
                    return true;
                }
                else if ((firstSubCommand == CommandType.WALK || firstSubCommand == CommandType.WALK_TO_CONSTRUCT) && subCommands.Length >= 2) {
                    var secondSubCommand = subCommands[1].getCommandType();
                    if (IsCommandQuick(secondSubCommand)) {
                        return true;
                    }
                }
            }
        }
        else {
            CommandType firstSubCommand = commands[0].getCommandType();
            
            if (IsCommandQuick(firstSubCommand)) {
                return true;
            }
            else if (firstSubCommand == CommandType.WALK || firstSubCommand == CommandType.WALK_TO_CONSTRUCT) {
                if (commands.Count >= 2) {
                    var secondSubCommand = commands[1].getCommandType();
                    if (IsCommandQuick(secondSubCommand)) {
                        return true;
                    }
                }
                else return false;
            }
        }

        return false;
    }

    /// <summary>
    /// The cache is keyed only by the target cell, not the start. A recorded failure returns null
    /// without searching. A recorded success or an unchecked cell runs findPath again and stores
    /// whether it succeeded, until clearCheckedFields resets the flags.
    /// </summary>
    public List<Vector2> tryFindPath(Vector2 curPos, Vector2 posEnd) {
        int indx = (int) (mapInfo.map.columnsCount * posEnd.x + posEnd.y);
        if (checkedFields[indx]) {
            if (checkedFieldsAbleToPass[indx] == false) {
                return null;
            }
        }
        checkedFields[indx] = true;
        var result = pathFindSystem.findPath(curPos, posEnd);
        checkedFieldsAbleToPass[indx] = result != null;
        return result;
    }

    /// <summary>
    /// Same caching as tryFindPath, with -1 as the failure value stored and returned.
    /// </summary>
    public int tryFindPathLength(Vector2 curPos, Vector2 posEnd) {
        int indx = (int)(mapInfo.map.columnsCount * posEnd.x + posEnd.y);
        if (checkedFields[indx]) {
            if (checkedFieldsAbleToPass[indx] == false) {
                return -1;
            }
        }
        checkedFields[indx] = true;
        int b = pathFindSystem.findPathLength(curPos, posEnd);
        checkedFieldsAbleToPass[indx] = b!=-1;
        return b;
    }

}
