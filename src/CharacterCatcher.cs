/*
 * Lets the player pick up characters with the pointer and drop them on the map or on a
 * construction. mousePosition stores the pointer and moves either the catcher or the hand.
 * onMouseClick circle-casts to choose a candidate, and onMouseHold turns that candidate into a
 * catch through onCatch while the left button is down. The release methods fire a drop animation
 * and set a waiting flag, and updateCatcher then polls the animator until the ghost turns
 * invisible. cam is only assigned in onMouseClick or mousePosition, so one of them must run before
 * checkForConstruction.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class CharacterCatcher : MonoBehaviour
{
    public VisualHelper handVisual;
    public Transform catcherTransform;
    public Animator currentAnim;
    private Transform currentAnimTransform;
    public Transform handTransform;
    public LayerMask catchMask;

    private Vector2 pos;
    private Camera cam;

    public CharacterStateController catched = null;
    private bool isCatching = false;
    private bool isWaitingForCatchEnd = false;

    /// <summary>
    /// Trigger hashes are computed once in Awake, so the animator is not handed strings on every
    /// call.
    /// </summary>
    private int hashOnCatch;
    private int hashOnDropMap;
    private int hashOnDropBuilding;


    private Vector3 handDefaultPos;
    private bool handHasDefault;


    void Awake()
    {
        hashOnCatch = Animator.StringToHash("onCatch");
        hashOnDropMap = Animator.StringToHash("onDropMap");
        hashOnDropBuilding = Animator.StringToHash("onDropBuilding");
    }
    public void updateCatcher()
    {
        // While a drop is pending, the method checks layer 0 on each call. Once the ghost animator
        // reaches the CharacterInvisible state, it is deactivated and the hand is made opaque
        // again. The waiting flag is cleared only by onCatch.
        if (isWaitingForCatchEnd && currentAnim != null)
        {
            if (currentAnim.GetCurrentAnimatorStateInfo(0).IsName("CharacterInvisible"))
            {
                currentAnim.gameObject.SetActive(false);
                handVisual.setColor(new Color(1f, 1f, 1f, 1f));
            }
        }
    }

    public Character getCurrentCharacter()
    {
        // A character is returned only when a catch is active and a candidate is set.
        if (isCatching)
            if (catched)
                return catched.character;
        return null;
    }

    public ConstructionObject checkForConstruction(ConstructionsManager mgr)
    {
        Vector2 pos = InputController.PointerPos;
        ConstructionObject con = null;

        // The pointer is turned into world space and each coordinate is cast to int, which
        // truncates toward zero: (3.7, -0.4) becomes (3, 0). That whole-number cell is the key
        // used to look up the construction.
        Vector2 screenPos = cam.ScreenToWorldPoint(pos);

        con = mgr.getConstructionByPos(new Vector2((int)screenPos.x, (int)screenPos.y));
        if (con != null && !con.construct.nonInteractive)
        {
            return con;
        }

        return null;
    }

    public bool isCatched()
    {
        return isCatching;
    }

    /// <summary>
    /// Borrows the caught character's ghost animator and parents it to catcherTransform at local
    /// zero, so it follows the pointer. Setting the hand's alpha to 0 hides the cursor while
    /// carrying. This runs each time onMouseHold passes its checks.
    /// </summary>
    void onCatch()
    {
        currentAnim = catched.animControl.charAnimatorGhost;
        currentAnim.gameObject.SetActive(true);
        currentAnimTransform = currentAnim.transform;
        currentAnimTransform.SetParent(catcherTransform);
        currentAnimTransform.localPosition = Vector3.zero;

        currentAnim.SetTrigger(hashOnCatch);

        isCatching = true;
        handVisual.setColor(new Color(1f, 1f, 1f, 0f));
        isWaitingForCatchEnd = false;
        handTransform = transform.Find("TransformCatch/Human_Catch/bone_1/Cursor");

        // The hand bone's local position is stored only the first time. Every release and reset
        // restores it, undoing the moves made by mousePosition.
        if (!handHasDefault)
        {
            handDefaultPos = handTransform.localPosition;
            handHasDefault = true;
        }
        handTransform.localPosition = handDefaultPos;
    }

    /// <summary>
    /// Unparenting the ghost leaves it in place in the world while the drop animation plays.
    /// updateCatcher hides it once it turns invisible.
    /// </summary>
    public void onReleaseConstruction()
    {
        if (handTransform != null) handTransform.localPosition = handDefaultPos;

        currentAnim.SetTrigger(hashOnDropBuilding);
        isWaitingForCatchEnd = true;
        currentAnimTransform?.SetParent(null);
    }
    public void onReleaseMap()
    {
        if (handTransform != null) handTransform.localPosition = handDefaultPos;

        currentAnim.SetTrigger(hashOnDropMap);
        isWaitingForCatchEnd = true;
        currentAnimTransform?.SetParent(null);
    }

    /// <summary>
    /// The cast starts 20 units back on z from the pointer ray, with a radius of 0.2 and a reach of
    /// 100 units, and hits only catchMask layers. A hit only chooses a candidate without setting
    /// isCatching, while a miss clears both. pos comes from mousePosition.
    /// </summary>
    public void onMouseClick()
    {
        cam = GlobalDataContainer.It.camsMgr.getMainNativeCamera();

        Ray ray = cam.ScreenPointToRay(pos);
        RaycastHit2D shoot = Physics2D.CircleCast(ray.origin + new Vector3(0, 0, -20), .2f, ray.direction, 100, catchMask);

        if (shoot)
        {
            catched = shoot.transform.GetComponentCached<CharacterStateController>();
        }
        else
        {
            catched = null;
            isCatching = false;
        }
    }

    /// <summary>
    /// Characters that are building, deconstructing or in the DESTROING state cannot be caught. Any
    /// other state, including one not listed, can.
    /// </summary>
    public static bool IsValidToCatch(State.StateType type)
    {
        if (type == State.StateType.BUILDING) return false;
        if (type == State.StateType.DECONSTRUCTING) return false;
        if (type == State.StateType.DESTROING) return false;
        return true;
    }

    public CharacterStateController onMouseHold()
    {
        // A catch needs the left button held and a candidate from onMouseClick. A candidate with
        // no current state is allowed.
        if (Mouse.current.leftButton.isPressed)
        {
            if (catched == null) return null;
            if (catched.currentState != null && !IsValidToCatch(catched.currentState.stateType))
                return null;

            onCatch();
            return catched;
        }

        return null;
    }

    public void resetCatchedElement()
    {
        if (handTransform != null) handTransform.localPosition = handDefaultPos;
        catched = null;
        isCatching = false;
    }

    public void mousePosition(Vector2 p)
    {
        pos = InputController.PointerPos;

        if (cam == null)
            cam = GlobalDataContainer.It.camsMgr.getMainNativeCamera();

        Vector3 newPos = cam.ScreenToWorldPoint(InputController.PointerPos);
        newPos.z = 0f;

        // While a drop is pending the hand follows the pointer; otherwise catcherTransform,
        // carrying the ghost, does.
        if (isWaitingForCatchEnd)
            handTransform.position = newPos;
        else
            catcherTransform.position = newPos;

    }

}
