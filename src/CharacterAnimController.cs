/*
 * Turns game state into Animator parameters for a character: needs, facing, ladder, dig direction,
 * freezing, fire, movement type, limbo and death. Parameter IDs are hashed once in a static nested
 * class and reused by every call. setAnimType is the main movement switch; it remembers the last
 * type, ignores repeats, and re-sends the stored facing and ladder values whenever the type
 * changes. A second, ghost animator is hidden at Start. Freezing also tints the skin through a
 * CharacterSkinController that is found lazily.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class CharacterAnimController : BaseComponentCacheBehaviour
{
    /// <summary>
    /// Animator.StringToHash runs once per name here, so later Set calls skip hashing strings. Each
    /// name must match the Animator controller's parameter exactly, including case, as in
    /// "isMoving" beside "InNeeds".
    /// </summary>
    private static class CharAnimatorParams
    {
        public static readonly int InNeeds = Animator.StringToHash("InNeeds");
        public static readonly int Bladder = Animator.StringToHash("Bladder");
        public static readonly int LackOfFood = Animator.StringToHash("LackOfFood");
        public static readonly int LackOfDrink = Animator.StringToHash("LackOfDrink");
        public static readonly int LackOfRest = Animator.StringToHash("LackOfRest");
        
        public static readonly int Facing = Animator.StringToHash("Facing");
        
        public static readonly int IsMoving = Animator.StringToHash("isMoving");
        public static readonly int MoveDir = Animator.StringToHash("MoveDir");
        public static readonly int MoveXInt = Animator.StringToHash("MoveXInt");
        public static readonly int MoveYInt = Animator.StringToHash("MoveYInt");
        
        public static readonly int IsOnLadder = Animator.StringToHash("isOnLadder");
        public static readonly int Claustrophobia = Animator.StringToHash("Claustrophobia");
        
        public static readonly int Freezing = Animator.StringToHash("Freezing");
        public static readonly int OnFire = Animator.StringToHash("OnFire");
        public static readonly int FallingStart = Animator.StringToHash("FallingStart");
        public static readonly int IsFalling = Animator.StringToHash("isFalling");
        
        public static readonly int DigStart = Animator.StringToHash("DigStart");
        public static readonly int IsDigging = Animator.StringToHash("isDigging");
        public static readonly int DigDirection = Animator.StringToHash("digDirection");
        
        public static readonly int IsBuilding = Animator.StringToHash("isBuilding");
        public static readonly int IsUsingConstruction = Animator.StringToHash("isUsingConstruction");
        public static readonly int GoToLimbo = Animator.StringToHash("GoToLimbo");
        public static readonly int IsGoingToLimbo = Animator.StringToHash("isGoingToLimbo");
        public static readonly int Death = Animator.StringToHash("Death");
        public static readonly int DeathType = Animator.StringToHash("DeathType");
    }
    
    /// <summary>
    /// DISABLED at -1 makes setAnimType record the type but send nothing to the Animator.
    /// </summary>
    public enum CharAnimType
    {
        DISABLED = -1,
        IDLE = 0,
        WALK_LEFT = 1,
        WALK_RIGHT = 2,
        WALK_UP_RIGHT = 3,
        WALK_UP_LEFT = 4,
        FALLING = 5,
        CLIMB_DOWN = 6,
        CLIMB_UP = 7,
        WALK_DOWN_RIGHT = 8,
        WALK_DOWN_LEFT = 9,
        LAND = 10,
        GOTO_LIMBO = 11,
        DEATH = 12
    }

    /// <summary>
    /// Kept so setAnimType can send it again on every type change. It starts at 1.
    /// </summary>
    public int facing = 1;
    /// <summary>
    /// -1 means not digging. setDigDirection compares against this value, so it has to match what
    /// the Animator starts with.
    /// </summary>
    public int digDirection = -1;

    /// <summary>
    /// Base local position; setAddtionalOffset shifts it along x only.
    /// </summary>
    private Vector3 initOffset = new Vector3(0.517f, 0.457f, 0);

    private CharacterSkinController _skinController;

    /// <summary>
    /// Fetched on first access and then cached. If the object has no CharacterSkinController, the
    /// null check fails each time and the lookup repeats, and the null-conditional calls in
    /// setFreezing then skip the tint.
    /// </summary>
    public CharacterSkinController skinController
    {
        get
        {
            if (_skinController == null)
            {
                _skinController = GetComponent<CharacterSkinController>();
            }
            return _skinController;
        }
    }

    public Animator charAnimator;
    public Animator charAnimatorGhost;
    public CharAnimType current;


    /// <summary>
    /// Clears the needs, ladder, moving, falling, building and limbo flags, including the cached
    /// isOnLadder field. It leaves integer parameters such as Facing, MoveDir and digDirection
    /// unchanged. It also leaves current alone, so a following setAnimType with the same type is
    /// still skipped.
    /// </summary>
    public void resetParameters()
    {
        charAnimator.SetBool(CharAnimatorParams.InNeeds, false);
        charAnimator.SetBool(CharAnimatorParams.Bladder, false);
        charAnimator.SetBool(CharAnimatorParams.LackOfFood, false);
        charAnimator.SetBool(CharAnimatorParams.LackOfDrink, false);
        charAnimator.SetBool(CharAnimatorParams.LackOfRest, false);
        
        setIsOnLadder(false);
        charAnimator.SetBool(CharAnimatorParams.IsOnLadder, false);
        
        charAnimator.SetBool(CharAnimatorParams.IsMoving, false); 
        
        charAnimator.SetBool(CharAnimatorParams.IsFalling, false); 
        
        charAnimator.SetBool(CharAnimatorParams.IsBuilding, false);
        charAnimator.SetBool(CharAnimatorParams.IsUsingConstruction, false);
        charAnimator.SetBool(CharAnimatorParams.IsGoingToLimbo, false);
    }

    /// <summary>
    /// Speed 0 holds the Animator on its current frame. Unpausing always sets speed to 1, not to
    /// any earlier custom speed.
    /// </summary>
    public void pauseAnimation(bool pause)
    {
        if (pause)
            charAnimator.speed = 0.0f;
        else
            charAnimator.speed = 1.0f;
    }
    /// <summary>
    /// 0 clears every need flag. 1 to 4 set InNeeds plus exactly one flag: Bladder, LackOfFood,
    /// LackOfRest and LackOfDrink in that order. Each case writes all five flags, so only one need
    /// shows at a time. Any other value leaves the Animator unchanged.
    /// </summary>
    public void setNeedsStatus(int type)
    {
        switch (type)
        {
            case 0:
                charAnimator.SetBool(CharAnimatorParams.InNeeds, false);
                charAnimator.SetBool(CharAnimatorParams.Bladder, false);
                charAnimator.SetBool(CharAnimatorParams.LackOfFood, false);
                charAnimator.SetBool(CharAnimatorParams.LackOfDrink, false);
                charAnimator.SetBool(CharAnimatorParams.LackOfRest, false);
                break;
            case 1:
                charAnimator.SetBool(CharAnimatorParams.InNeeds, true);
                charAnimator.SetBool(CharAnimatorParams.Bladder, true);
                charAnimator.SetBool(CharAnimatorParams.LackOfFood, false);
                charAnimator.SetBool(CharAnimatorParams.LackOfDrink, false);
                charAnimator.SetBool(CharAnimatorParams.LackOfRest, false);
                break;
            case 2:
                charAnimator.SetBool(CharAnimatorParams.InNeeds, true);
                charAnimator.SetBool(CharAnimatorParams.Bladder, false);
                charAnimator.SetBool(CharAnimatorParams.LackOfFood, true);
                charAnimator.SetBool(CharAnimatorParams.LackOfDrink, false);
                charAnimator.SetBool(CharAnimatorParams.LackOfRest, false);
                break;
            case 3:
                charAnimator.SetBool(CharAnimatorParams.InNeeds, true);
                charAnimator.SetBool(CharAnimatorParams.Bladder, false);
                charAnimator.SetBool(CharAnimatorParams.LackOfFood, false);
                charAnimator.SetBool(CharAnimatorParams.LackOfDrink, false);
                charAnimator.SetBool(CharAnimatorParams.LackOfRest, true);
                break;
            case 4:
                charAnimator.SetBool(CharAnimatorParams.InNeeds, true);
                charAnimator.SetBool(CharAnimatorParams.Bladder, false);
                charAnimator.SetBool(CharAnimatorParams.LackOfFood, false);
                charAnimator.SetBool(CharAnimatorParams.LackOfDrink, true);
                charAnimator.SetBool(CharAnimatorParams.LackOfRest, false);
                break;
        }
    }

    /// <summary>
    /// Also stores the value so setAnimType can re-send it after the movement type changes.
    /// </summary>
    public void setFacing(int facing_)
    {
        charAnimator.SetInteger(CharAnimatorParams.Facing, facing_);
        facing = facing_;
    }

    public void setBoolOnLadder(bool isOn)
    {
        setIsOnLadder(isOn);
        charAnimator.SetBool(CharAnimatorParams.IsOnLadder, isOn);
    }

    public void setClaustrophobia(bool isOn)
    {
        charAnimator.SetBool(CharAnimatorParams.Claustrophobia, isOn);
    }

    /// <summary>
    /// Turning freezing on or off also applies or removes the skin's temporary colour. Both colour
    /// calls are skipped silently if no skin controller is found.
    /// </summary>
    public void setFreezing(bool isOn)
    {
        charAnimator.SetBool(CharAnimatorParams.Freezing, isOn);
        if (isOn)
        {
            skinController?.SetTempColor();
        }
        else
        {
            skinController?.RemoveTempColor();
        }
    }

    public void setOnFire(bool isOn)
    {
        charAnimator.SetBool(CharAnimatorParams.OnFire, isOn);
    }

    public bool isOnLadder;

    /// <summary>
    /// Updates only the cached field. Callers that also need the Animator updated go through
    /// setBoolOnLadder.
    /// </summary>
    private void setIsOnLadder(bool isOnLadder_)
    {
        isOnLadder = isOnLadder_;
    }

    /// <summary>
    /// Acts only when the direction changes, so repeated calls with the same value don't touch the
    /// Animator. Any value other than -1 turns isDigging on. For example, 2 stores 2 and sets
    /// isDigging true; a later -1 stores -1 and sets it false.
    /// </summary>
    public void setDigDirection(int digDir)
    {
        if (digDir != digDirection)
        {
            charAnimator.SetInteger(CharAnimatorParams.DigDirection, digDir);
            digDirection = digDir;
            if (digDir == -1)
                charAnimator.SetBool(CharAnimatorParams.IsDigging, false);
            else
                charAnimator.SetBool(CharAnimatorParams.IsDigging, true);
        }
        

    }

    public void startDig()
    {
        charAnimator.SetTrigger(CharAnimatorParams.DigStart);
    }

    /// <summary>
    /// Replaces the x offset instead of adding to it: an offset of 0.2 always gives x = 0.717,
    /// whatever the previous offset was. Setting hasChanged lets code that polls the transform
    /// notice the move.
    /// </summary>
    public void setAddtionalOffset(float offset)
    {
        transformCached.localPosition = new Vector3(initOffset.x + offset, initOffset.y, initOffset.z);
        transformCached.hasChanged = true;
    }

    /// <summary>
    /// The ghost animator starts hidden; nothing in this class turns it back on.
    /// </summary>
    private void Start()
    {
        charAnimatorGhost.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returning early on an unchanged type keeps repeated calls from firing triggers such as
    /// FallingStart again. Facing and ladder state are sent before the switch so they apply to the
    /// new state.
    /// </summary>
    public void setAnimType(CharAnimType type)
    {
        if (current == type)
            return;

        current = type;
        
        // DISABLED is still stored in current, so switching from DISABLED to any other type runs
        // the full update.
        if(type == CharAnimType.DISABLED)
            return;

        charAnimator.SetInteger(CharAnimatorParams.Facing, facing);
        charAnimator.SetBool(CharAnimatorParams.IsOnLadder, isOnLadder);
        // MoveXInt and MoveYInt give the step as -1, 0 or 1. MoveDir numbers eight directions: 0
        // down, 1 down-left, 2 left, 3 up-left, 4 up, 5 up-right, 6 right, 7 down-right, and -1
        // for none. IDLE sets only IsMoving and MoveDir and leaves the previous MoveXInt and
        // MoveYInt in place.
        switch (type)
        {
            case CharAnimType.IDLE:
                charAnimator.SetBool(CharAnimatorParams.IsMoving, false); 
                charAnimator.SetInteger(CharAnimatorParams.MoveDir, -1);
                break;
            case CharAnimType.CLIMB_DOWN:
                charAnimator.SetBool(CharAnimatorParams.IsMoving, true); 
                charAnimator.SetInteger(CharAnimatorParams.MoveXInt, 0);
                charAnimator.SetInteger(CharAnimatorParams.MoveYInt, -1);
                charAnimator.SetInteger(CharAnimatorParams.MoveDir, 0);
                break;
            case CharAnimType.CLIMB_UP:
                charAnimator.SetBool(CharAnimatorParams.IsMoving, true); 
                charAnimator.SetInteger(CharAnimatorParams.MoveXInt, 0);
                charAnimator.SetInteger(CharAnimatorParams.MoveYInt, 1);
                charAnimator.SetInteger(CharAnimatorParams.MoveDir, 4);
                break;
            case CharAnimType.FALLING:
                
                charAnimator.SetBool(CharAnimatorParams.IsMoving, false); 
                charAnimator.SetInteger(CharAnimatorParams.MoveXInt, 0);
                charAnimator.SetInteger(CharAnimatorParams.MoveYInt, 0);
                charAnimator.SetInteger(CharAnimatorParams.MoveDir, -1);

                // IsFalling stays true through LAND and any later type; in this class only
                // resetParameters clears it.
                charAnimator.SetBool(CharAnimatorParams.IsFalling, true);
                charAnimator.SetTrigger(CharAnimatorParams.FallingStart);
                break;
            case CharAnimType.LAND:
                charAnimator.SetBool(CharAnimatorParams.IsMoving, false); 
                charAnimator.SetInteger(CharAnimatorParams.MoveXInt, 0);
                charAnimator.SetInteger(CharAnimatorParams.MoveYInt, 0);
                charAnimator.SetInteger(CharAnimatorParams.MoveDir, -1);
                break;

            case CharAnimType.WALK_DOWN_LEFT:
                charAnimator.SetBool(CharAnimatorParams.IsMoving, true); 
                charAnimator.SetInteger(CharAnimatorParams.MoveXInt, -1);
                charAnimator.SetInteger(CharAnimatorParams.MoveYInt, -1);
                charAnimator.SetInteger(CharAnimatorParams.MoveDir, 1);
                break;
            case CharAnimType.WALK_DOWN_RIGHT:
                charAnimator.SetBool(CharAnimatorParams.IsMoving, true); 
                charAnimator.SetInteger(CharAnimatorParams.MoveXInt, 1);
                charAnimator.SetInteger(CharAnimatorParams.MoveYInt, -1);
                charAnimator.SetInteger(CharAnimatorParams.MoveDir, 7);
                break;
            case CharAnimType.WALK_LEFT:
                charAnimator.SetBool(CharAnimatorParams.IsMoving, true); 
                charAnimator.SetInteger(CharAnimatorParams.MoveXInt, -1);
                charAnimator.SetInteger(CharAnimatorParams.MoveYInt, 0);
                charAnimator.SetInteger(CharAnimatorParams.MoveDir, 2);
                break;
            case CharAnimType.WALK_RIGHT:
                charAnimator.SetBool(CharAnimatorParams.IsMoving, true);
                charAnimator.SetInteger(CharAnimatorParams.MoveXInt, 1);
                charAnimator.SetInteger(CharAnimatorParams.MoveYInt, 0);
                charAnimator.SetInteger(CharAnimatorParams.MoveDir, 6);
                break;
            case CharAnimType.WALK_UP_LEFT:
                charAnimator.SetBool(CharAnimatorParams.IsMoving, true); 
                charAnimator.SetInteger(CharAnimatorParams.MoveXInt, -1);
                charAnimator.SetInteger(CharAnimatorParams.MoveYInt, 1);
                charAnimator.SetInteger(CharAnimatorParams.MoveDir, 3);
                break;
            case CharAnimType.WALK_UP_RIGHT:
                charAnimator.SetBool(CharAnimatorParams.IsMoving, true); 
                charAnimator.SetInteger(CharAnimatorParams.MoveXInt, 1);
                charAnimator.SetInteger(CharAnimatorParams.MoveYInt, 1);
                charAnimator.SetInteger(CharAnimatorParams.MoveDir, 5);
                break;
        }
    }

    /// <summary>
    /// With value false, the GoToLimbo trigger still fires while the bool is cleared.
    /// </summary>
    public void gotoLimbo(bool value = true)
    {
        charAnimator.SetBool(CharAnimatorParams.IsGoingToLimbo, value); 
        charAnimator.SetTrigger(CharAnimatorParams.GoToLimbo);
    }

    /// <summary>
    /// Rebind returns the Animator to its default state before the trigger, so flags such as
    /// IsMoving don't carry into the death animation. DeathType is set in the same call, so both
    /// values are in place when the Animator next updates.
    /// </summary>
    public void playDeath(int type)
    {
        charAnimator.Rebind();
        charAnimator.SetTrigger(CharAnimatorParams.Death);
        charAnimator.SetInteger(CharAnimatorParams.DeathType, type);
    }

    public SortingGroup group;
    /// <summary>
    /// Rebind leaves the limbo animation state, and the SortingGroup is switched on again. This
    /// class never switches that group off itself.
    /// </summary>
    public void backFromLimbo()
    {
        charAnimator.Rebind();
        group.enabled = true;
    }
}
