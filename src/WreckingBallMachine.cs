/*
 * Flying machine that destroys every construction carrying a PinkDecoration and then removes
 * itself. Init registers it globally, can place it above the first artifact, and collects the pink
 * constructions. Each unpaused frame, Update targets the nearest of them, flies toward it, and
 * fires once within stopping distance. Firing starts Invoke timers that destroy or replace the
 * target, clear it and end the firing state. When none remain, it triggers Disable and destroys
 * itself after _disableDelay seconds. Only its position is saved.
 */
using System.Collections.Generic;
using UnityEngine;
using ZalvaTor;

public class WreckingBallMachine : MonoBehaviour
{
    [SerializeField] private Animator _animator;

    [SerializeField]
    private List<ConstructionObject> _pinkConstructions = new List<ConstructionObject>();

    [Header("Moving Params")]
    [SerializeField] private float _flySpeed = 1f;
    [SerializeField] private float _stoppingDistance = 0.5f;
    [SerializeField] private Vector2 _movingFlyOffset = new Vector2(-2, 2);
    [SerializeField] private int _framesToSwitchOffset = 50;
    [SerializeField] private Vector2 _offsetFromTarget = new Vector2(0, 5);
    [SerializeField] private AnimationCurve _movementCurve = new AnimationCurve();

    [Header("Timers durations")]
    [SerializeField] private float _destructionDelay = 2f;
    [SerializeField] private float _stopDuration = 2f;
    [SerializeField] private float _disableDelay = 1f;

    [SerializeField] private BaseConstruction _gateToReplace;

    /// <summary>
    /// The current target; it is null until the first search and again after ClearNearestBuilding
    /// runs.
    /// </summary>
    private ConstructionObject _nearestPinkConstruction;
    /// <summary>
    /// While true, the machine neither moves nor fires again; ResetIsFiring clears it _stopDuration
    /// seconds after a shot.
    /// </summary>
    private bool _isFiring;
    private Vector2 _posToMove = Vector2.zero;

    //used for lerping flySpeed
    private Vector2 _lastPos = Vector2.zero;

    /// <summary>
    /// Set once when no targets remain, so DisableMachine runs only a single time.
    /// </summary>
    private bool _isDisabling;
    
    public void Init(bool findVaultPos = true)
    {
        GlobalDataContainer.It.WreckingBallMachineInstance = this;

        List<ConstructionObject> artifacts = GlobalDataContainer.It.constrMgr.getConstructionByRole(BaseConstruction.BuildingRole.ARTIFACTS);

        if (artifacts is not null && artifacts.Count > 0 && findVaultPos)
        {
            // Also records _lastPos, so the speed curve measures progress from this starting
            // point.
            transform.position = _lastPos = new Vector3(artifacts[0].transform.position.x + _offsetFromTarget.x, artifacts[0].transform.position.y + _offsetFromTarget.y, 0); 
        }

        _pinkConstructions = FindPinkDecorations();
    }
    
    private List<ConstructionObject> FindPinkDecorations()
    {
        PinkDecoration[] pinkDecorations = FindObjectsOfType<PinkDecoration>();
        List<ConstructionObject> constructionObjects = new List<ConstructionObject>();

        foreach (PinkDecoration pinkDecoration in pinkDecorations)
        {
            constructionObjects.Add(pinkDecoration.GetComponentInParent<ConstructionObject>());
        }

        return constructionObjects;
    }

    private void Update()
    {
        if (GlobalDataContainer.It.timeController.isPaused)
        {
            _animator.speed = 0;
            return;
        }

        _animator.speed = 1;

        // Drops entries whose objects have been destroyed; Unity's object test treats destroyed
        // objects as false.
        _pinkConstructions.RemoveAll(c => !c);

        if(_pinkConstructions.Count == 0 && _isDisabling == false)
        {
            _isDisabling = true;
            DisableMachine();
            return;
        }

        // After disabling starts, Update only keeps the animator speed in step with pause until
        // the object is destroyed.
        if (_isDisabling)
        {
            return;
        }

        // Searches for a new target only when there is none, either because ClearNearestBuilding
        // nulled it or because it was destroyed.
        if (!_nearestPinkConstruction)
        {
            _nearestPinkConstruction = FindNearestPinkDecoration();
        }
        
        // Moving and firing never happen in the same frame, and the machine stays in place while
        // firing.
        if (AtPositionToFire() && _isFiring == false)
        {
            _lastPos = transform.position;
            FireWreckingBall();            
        }
        else if (!_isFiring)
        {
            MoveToNearestConstruction();
        }
    }

    private void DisableMachine()
    {
        _animator.SetTrigger("Disable");
        Invoke(nameof(DestroyInvoke), _disableDelay);
    }
    private void DestroyInvoke()
    {
        Destroy(gameObject);
    }

    private bool AtPositionToFire()
    {
        return Vector2.Distance(transform.position, CalculateConstructCenter(_nearestPinkConstruction)) < _stoppingDistance;
    }

    private void FireWreckingBall()
    {
        _isFiring = true;
        _animator.SetTrigger("Fire");
        
        // A target counts as a gate when its object name contains "gate" in any letter case; gates
        // are replaced instead of simply removed.
        if(_nearestPinkConstruction.gameObject.name.ToLower().Contains("gate"))
        {
            Invoke(nameof(SwitchGateToNormal), _destructionDelay);
        }
        else
        {
            Invoke(nameof(DestroyBuilding), _destructionDelay);
        }
        
        // With the default 2-second delays, the target is destroyed and cleared at the same moment
        // that firing ends.
        Invoke(nameof(ClearNearestBuilding), _destructionDelay);
        Invoke(nameof(ResetIsFiring), _stopDuration);
    }

    private void SwitchGateToNormal()
    {
        // The position is read before DestroyBuilding removes the construction, and the new gate
        // is placed at that spot.
        Vector3 pos = _nearestPinkConstruction.transform.position;
        
        DestroyBuilding();

        GlobalDataContainer.It.constrMgr.addInstantConstruction(pos, _gateToReplace, true);
    }

    private void DestroyBuilding()
    {
        GlobalDataContainer.It.resourcesControl.addResources(_nearestPinkConstruction.construct.desc, _nearestPinkConstruction);

        _nearestPinkConstruction.DeconstructFinishHandler();
        GlobalDataContainer.It.constrMgr.playUpgradeFX(_nearestPinkConstruction);
        GlobalDataContainer.It.constrMgr.removeConstruction(_nearestPinkConstruction);
    }

    private void ClearNearestBuilding()
    {
        _pinkConstructions.Remove(_nearestPinkConstruction);
        _nearestPinkConstruction = null;
    }

    private void ResetIsFiring()
    {
        _isFiring = false;
    }

    private void MoveToNearestConstruction()
    {
        // Farther than 2 units away, a new waypoint is picked only on frames that are a multiple
        // of _framesToSwitchOffset; for example, with 50 that happens at most once every 50
        // frames. The waypoint is the target center shifted vertically by a random offset. Within
        // 2 units, the machine heads straight for the center.
        float distance = Vector2.Distance(transform.position, CalculateConstructCenter(_nearestPinkConstruction));
        
        if (Time.frameCount % _framesToSwitchOffset == 0 && distance > 2)
        {
            _posToMove = new Vector2(CalculateConstructCenter(_nearestPinkConstruction).x,
                CalculateConstructCenter(_nearestPinkConstruction).y + CalculateFlightOffset());
        }
        else if (distance <= 2)
        {
            _posToMove = CalculateConstructCenter(_nearestPinkConstruction);
        }

        float flySpeedToUse = CalculateSpeedToUse();

        // MoveTowards never moves past _posToMove.
        transform.position = Vector2.MoveTowards(transform.position, _posToMove, Time.deltaTime * flySpeedToUse);
    }

    private float CalculateSpeedToUse()
    {
        float beginFlySpeed = _flySpeed;
        Vector2 constructCenter = CalculateConstructCenter(_nearestPinkConstruction);
        // Uses squared distances. Example: starting 10 units away (100) and now 5 away (25) gives
        // 1 - (100 - 25) / 100 = 0.25 as the curve input. The input falls from 1 at _lastPos to 0
        // at the target.
        float lastPosAndConstructCenterDistance = (_lastPos - constructCenter).sqrMagnitude;
        float machinePosAndConstructCenterDistance = (new Vector2(transform.position.x, transform.position.y) - constructCenter).sqrMagnitude;

        return beginFlySpeed * _movementCurve.Evaluate(1f - (lastPosAndConstructCenterDistance - machinePosAndConstructCenterDistance) / lastPosAndConstructCenterDistance);
    }

    private float CalculateFlightOffset()
    {
        // A random 0 or 1 chooses between the ranges (x, y) and (-x, -y) before a float is drawn
        // from the chosen range; with the default (-2, 2), both choices cover the same span.
        int randomMirror = UnityEngine.Random.Range(0, 2);
        float minOffset = randomMirror == 0 ? _movingFlyOffset.x : -_movingFlyOffset.x;
        float maxOffset = randomMirror == 0 ? _movingFlyOffset.y : -_movingFlyOffset.y;

        return Random.Range(minOffset, maxOffset);
    }

    private ConstructionObject FindNearestPinkDecoration()
    {
        // Returns null when the list is empty.
        float min = Mathf.Infinity;
        ConstructionObject nearest = null;

        foreach (var construction in _pinkConstructions)
        {
            float distance = Vector2.Distance(CalculateConstructCenter(construction), transform.position);
            if (distance < min)
            {
                min = distance;
                nearest = construction;
            }
        }

        return nearest;
    }

    private Vector2 CalculateConstructCenter(ConstructionObject construction)
    {
        // The target point is the object position plus the construction's centerPoint plus
        // _offsetFromTarget. With the default offset of (0, 5), the machine hovers 5 units above
        // the center.
        return new Vector2(construction.transform.position.x + construction.construct.centerPoint.x + _offsetFromTarget.x,
            construction.transform.position.y + construction.construct.centerPoint.y + _offsetFromTarget.y);
    }

    /// <summary>
    /// Saves only the position; targets are collected again from the scene on load.
    /// </summary>
    public WreckingMachineSaveData Save()
    {
        WreckingMachineSaveData data = new WreckingMachineSaveData
        {
            Pos = this.transform.position.ToSerializable()
        };
        
        return data;
    }

    public void Load(WreckingMachineSaveData data)
    {
        // Init(false) skips the artifact placement, so the saved position set below is not
        // overwritten.
        Init(false);
        transform.position = data.Pos.ToVector3();
    }

    private void OnDestroy()
    {
        // Clears the global reference only when the container still exists.
        if(GlobalDataContainer.It)
        {
            GlobalDataContainer.It.WreckingBallMachineInstance = null;
        }
    }
}
