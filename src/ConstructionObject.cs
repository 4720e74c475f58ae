/*
 * Models one placed building: its construction status (prepare, constructing, working, destroying,
 * destroyed), the work points that drive building and deconstruction, ten character slots, visual
 * layers, and the warning cloud and texts. init must run first: it fills the slots, places the
 * object, wires the warning callback, creates layers and blocks ground. After that an outside
 * caller drives update(delta) each frame, which handles a pending dig stage, warnings,
 * self-building, production and per-slot checks. Every write to a slot's state runs
 * SlotStateChangedHandler, which recounts working users and moves the gameplay state and layers
 * with them. Building, upgrading and destroying also update many shared systems through
 * GlobalDataContainer.It.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using static CharacterModifiers;
using DG.Tweening;
using UnityEngine;
using ZalvaTor.HellArchitect;
using ZalvaTor.HellArchitect.Map;
using ZalvaTor.HellArchitect.Map.Marks;
using Random = UnityEngine.Random;


public class ConstructionObject : BaseComponentCacheBehaviour, INotifier
{
    public GameObject cookiesHowTo;
    /// <summary>
    /// Cells that must all be dug before the deferred build command is created; update() waits on
    /// them and then calls ToDigReady.
    /// </summary>
    public Vector2Int[] _ToDigPos;
    /// <summary>
    /// Positions handed to the map mark group that ToDigReady creates.
    /// </summary>
    public Vector2[] _ToDigPos2;
    /// <summary>
    /// Map position for the build command that ToDigReady creates once every cell in _ToDigPos is
    /// dug.
    /// </summary>
    public Vector2 _ToDigCmdPos;
    private float _DigReadyTime;
    /// <summary>
    /// Outline sprite created by CreateSpecialOutline, shown while the building waits on digging or
    /// sits on a locked cell; it is destroyed once the dig stage ends or the building is built.
    /// </summary>
    private SpriteRenderer _ToDigOutline;

    public bool resourcesWereGivenBack;
    public bool IsInCainAura = false;
    public bool IsInCortesAura = false;
    
    /// <summary>
    /// Counts down by delta each update while positive; it can end slightly below zero because no
    /// clamp is applied.
    /// </summary>
    public float CleanTime = 0;
    
    public ResearchModule reserch;
    [HeaderAttribute("Base")]
    public BaseConstruction construct;
    /// <summary>
    /// Lifecycle stage, set only by init and the setAs... methods; update() builds itself in
    /// PREPARE/CONSTRUCTING and runs production in WORKING.
    /// </summary>
    public ConstructionStatus status;
    public ConstructionsManager mgr;
    public ConstructionGameObjectInfo objectInfo;

    public Vector2 pos;
    /// <summary>
    /// Number of slots currently in the Working state, rewritten by SlotStateChangedHandler after
    /// each slot change; WaitingForResources or Break slots are not counted.
    /// </summary>
    public int charsUsingConstruction;
    public bool isInSufferingDevilArea = false;

    [System.Serializable]
    public enum ConstructionStatus
    {
        PREPARE,
        CONSTRUCTING,
        WORKING,
        DESTROYING,
        DESTROYED
    }
    
    [HeaderAttribute("Gameplay")]
    public BuildingGameplayState currentState;

    public int priority = 5;

    [System.Serializable]
    public enum BuildingGameplayState
    {
        DEFAULT = 0,
        BUILDING = 1,
        DECONSTRUCT = 2,
        IDLE = 3,
        USED_BY = 4,
        WORKING = 5
    }

    [System.Serializable]
    public enum BuildingProductionState
    {
        NONE = 0,
        IN_CYCLE = 1,
        NO_RESOURCES = 2,
        NO_WORKERS = 3,
        NO_WORKERS_AND_RESOURCES = 4
    }
    
    [HeaderAttribute("Production && Provide")]
    [SerializeField] protected float currentCycleTimer;
    /// <summary>
    /// Devil-driven cycle bonus only; the public property adds the shared-pain and hydration
    /// bonuses on top when read.
    /// </summary>
    private float cycleDecreaseFromDevils = 0f;
    protected ConstructionObject.BuildingProductionState productionState;
    [SerializeField]
    protected float currentWorkPoints;
    private SimpleProgressBar progressBar;

    public BuildingWarningSprite warningObj;
    private SpriteRenderer sr;
    private Action<BuildingWarningSprite.WarningType> onSetPositionOfWarning;
    private bool warningWasSetOnce = false;
    /// <summary>
    /// Starts at 1 for a freshly built building, so the first upgrade makes it 2;
    /// UpdateGameUnlocksByBuilding reads it as the upgrade level.
    /// </summary>
    private int timesUpgraded = 1;

    /// <summary>
    /// Local offsets for the warning cloud per warning type, built from the construction height
    /// plus per-type offsets in init and setPositionOfTheTextAndClouds.
    /// </summary>
    private Vector2 posNoResources;
    private Vector2 posNoSinners;
    private Vector2 posNoWalkable;
    protected float _Delta;

    public bool RecolorOutline = true;

    [HideInInspector]
    public bool reachableBySim = true;

    public static event Action<ResourceType, ConstructionObject, float> OnResourceManufactured;

    /// <summary>
    /// Called with (old, new) from the ProductionState setter before the field changes.
    /// </summary>
    public Action<BuildingProductionState, BuildingProductionState>
        OnProductionStateChanged = (a, b) => {}; 
    
    /// <summary>
    /// Returns 1 only when the ProperHydration perk is active, a Working sim in this building has
    /// the Fire trait, and the construction ID is one of the listed five; otherwise 0.
    /// </summary>
    public int GetCycleFromProperHydration()
    {
        if (GlobalDataContainer.It.hellProgressController.IsPerkActive(HellProgressPerkName.ProperHydration)
            && AnySimWitTrait("Fire")
            && (construct.constructionID == 5 || construct.constructionID == 63 
            || construct.constructionID == 64 || construct.constructionID == 28 || construct.constructionID == 121))
        {
            return 1;
        }

        return 0;
    }
    
    /// <summary>
    /// Effective cycle reduction: the stored devil bonus plus 1 for SharedPain plus the hydration
    /// bonus. Example: stored 2, SharedPain true, hydration 1 gives 4. Only the stored part is
    /// clamped, so a read can exceed 100 by up to 2.
    /// </summary>
    public float CycleDecreaseFromDevils
    {
        get
        {
            return cycleDecreaseFromDevils + (SharedPain ? 1 : 0) + GetCycleFromProperHydration();
        }
        set
        {
            // The setter writes only the devil part, clamped to 0..100; a value of 150 is stored
            // as 100 and -5 as 0.
            value = Mathf.Clamp(value, 0f, 100f);
            cycleDecreaseFromDevils = value;
        }
    }


    public BuildingProductionState ProductionState
    {
        get
        {
            return productionState;
        }
        set
        {
            // The handler runs before the field is written, and on every assignment, even when the
            // new value equals the old one.
            OnProductionStateChanged.Invoke(productionState, value);
            productionState = value;
        }
    }

    public Action<int> OnCharsUsingConstructionCountChanged = a => { };
    public Action OnCharsUsingConstructionCountIncreased = () => { };
    public Action OnCharsUsingConstructionCountDecreased = () => { };

    /// <summary>
    /// Runs after every slot state write, including the Empty write in each CharUsingConstruct
    /// constructor. It counts Working slots across all ten, picks the first working character for
    /// the skin element, pushes USED_BY or IDLE to the character layer at layerIndex, raises the
    /// count events, reports the user difference for torture buildings, and finally stores the new
    /// count. The null check on each slot matters because init creates slots one at a time and each
    /// constructor triggers this handler while later entries are still null.
    /// </summary>
    public void SlotStateChangedHandler(int layerIndex)
    {
        var lastCount = charsUsingConstruction;
        var usingConstrCount = 0;
        Character usingStillChar = null;

        for (int i = 0; i < Slots.Length; i++)
        {
            // Only Working slots count; WaitingForResources, Break and coming characters leave the
            // building IDLE.
            if (Slots[i] != null && Slots[i].slotState == CharUsingConstruct.State.Working)
            {
                if (usingStillChar == null)
                {
                    usingStillChar = Slots[i].controller.character;
                }

                usingConstrCount++;
            }
        }

        var gameplayState = usingConstrCount > 0 ? BuildingGameplayState.USED_BY : BuildingGameplayState.IDLE;
        
        if (gameplayState == BuildingGameplayState.USED_BY && usingStillChar != null)
        {
            var skin = GetComponentInChildren<ConstructionCharacterSkinElement>();
            if (skin != null) skin.SetCharacterParams(usingStillChar.charParams);
        }
        
        // Only the layer tied to the changed slot is updated here, which is why
        // changeGameplayState skips the character layers for USED_BY.
        if (layersForUseByChar != null && layersForUseByChar.Count > layerIndex)
        {
            layersForUseByChar[layerIndex].onChangeState(gameplayState);
        }

        // Any call where the count did not rise, including an unchanged count, goes to the
        // decreased branch.
        if (usingConstrCount > lastCount)
        {
            OnCharsUsingConstructionCountChanged(usingConstrCount);
            OnCharsUsingConstructionCountIncreased();
        }
        else
        {
            OnCharsUsingConstructionCountChanged(usingConstrCount);
            OnCharsUsingConstructionCountDecreased();
        }

        // Example: 2 users before and 1 after gives -1 for OnTorturedUsersChanged; the old count
        // is still in charsUsingConstruction because it is overwritten only at the end.
        var usersDiff = usingConstrCount - lastCount;
        if (construct != null && construct.role == BaseConstruction.BuildingRole.TORTURE)
        {
            OnTorturedUsersChanged.Invoke(usersDiff);
        }
        
        // changeGameplayState runs with the new count not yet stored, so handlers reached from it
        // still see the previous charsUsingConstruction.
        changeGameplayState(usingConstrCount > 0 ? BuildingGameplayState.USED_BY : BuildingGameplayState.IDLE);

        charsUsingConstruction = usingConstrCount;
    }

    public Action<int> OnTorturedUsersChanged = a => { };

    public float CycleTimer
    {
        get
        {
            return currentCycleTimer;
        }
        set
        {
            currentCycleTimer = value;
        }
    }
    
    public int TimesUpgraded
    {
        get { return timesUpgraded; }
    }

    //---- CharUsingConstruct slot -----
    private CharUsingConstruct[] Slots = new CharUsingConstruct[10];
    public int savedRandomSpriteIndex = -1;

    /// <summary>
    /// No bounds check; index must be 0..9.
    /// </summary>
    public CharUsingConstruct GetSlot(int index)
    {
        return Slots[index];
    }

    private List<ConstructionLayerObject> layersObjects = new List<ConstructionLayerObject>();
    private List<ConstructionLayerObject> layersForUseByChar = new List<ConstructionLayerObject>();
    private List<Vector2> blockedPositions = new List<Vector2>();
    private BuildingTextAnim resourceTextAnimator = new BuildingTextAnim();
    private BuildingTextAnim noResourcesTextAnimator = new BuildingTextAnim();
    private BuildingTextAnim deactivatedTextAnimator = new BuildingTextAnim();

    [HeaderAttribute("Sounds")]
    public BuildingAudioController audioController;

    public float timeToConstruct;
    public bool IsDisabled;

    /// <summary>
    /// Save data is buffered here by SetSlotFromSave and applied later by ApplySlotFromSave, once
    /// characters are loaded and init has created the slot objects.
    /// </summary>
    private int[] tempSlotState = new int[10];
    private int[] tempSlotCharIndex = new int[10];
    
    public void CreateAudioController()
    {
        audioController = gameObjectCached.AddComponent<BuildingAudioController>();
        audioController.SetBuilding(this);
        audioController.SetAudioSet(construct.BuildingAudioSet);
    }

    public void SetSlotFromSave(int index, int state, int charIndex)
    {
        tempSlotState[index] = state;
        tempSlotCharIndex[index] = charIndex;
    }

    /// <summary>
    /// Writes all ten slots through SetStateFromSave, which bypasses the slotState setter, so no
    /// SlotStateChangedHandler or StartUsingConstruction runs and charsUsingConstruction is not
    /// recounted here. A buffered char index of -1 means the slot had no character.
    /// </summary>
    public void ApplySlotFromSave()
    {
        for (int i = 0; i < 10; i++)
        {
            var ctrl = tempSlotCharIndex[i] == -1
                ? null
                : GlobalDataContainer.It.charsMgr.characters[tempSlotCharIndex[i]];
            Slots[i].SetStateFromSave((CharUsingConstruct.State) tempSlotState[i],
                ctrl == null ? null : ctrl.stateController);
        }
    }

    /// <summary>
    /// The bar is taken from the object pool on first show, placed at the building's centre point
    /// with render order 5001, and returned to the pool on hide; progressBar is null whenever it is
    /// not shown.
    /// </summary>
    public void showProgressBar(bool show)
    {
        if (show)
        {
            if (progressBar == null)
            {
                progressBar = ObjectsPoolManager.CreatePooled(GlobalDataContainer.It.constrMgr.progressBarPrefab).GetComponentCached<SimpleProgressBar>();
                
                progressBar.reset();
                if (progressBar.transformCached != null)
                {
                    progressBar.transformCached.position = new Vector3(this.transform.position.x + construct.centerPoint.x,
                        this.transform.position.y + construct.centerPoint.y, 0f);
                    progressBar.setBuildingSize(construct.sizeSquare);
                    progressBar.setRenderOrder(5001);
                }
            }

            progressBar.show();
        }
        else
        {
            if (progressBar != null)
            {
                progressBar.hide();
                ObjectsPoolManager.DestroyPooled(progressBar.gameObjectCached, true);
                progressBar = null;
            }
        }
    }

    public SimpleProgressBar getProgressBar()
    {
        return progressBar;
    }

    /// <summary>
    /// Scans only the first maxCharsUsingObject slots and returns the first slot that holds this
    /// controller in any state other than Empty or WaitingForFreeCharacter, or -1 if none does.
    /// </summary>
    public int getUserSlotIndex(StateController charController)
    {
        for (int i = 0; i < construct.maxCharsUsingObject; i++)
        {
            if (Slots[i].slotState != CharUsingConstruct.State.WaitingForFreeCharacter
                && Slots[i].slotState != CharUsingConstruct.State.Empty && Slots[i].controller == charController)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Returns null for indexes of 10 or more instead of throwing; negative indexes are not
    /// guarded.
    /// </summary>
    public CharUsingConstruct getUserAtSlot(int index)
    {
        if (index >= Slots.Length)
            return null;
        return Slots[index];
    }

    /// <summary>
    /// Checks Working slots only, up to maxCharsUsingObject.
    /// </summary>
    public bool AnySimWithModifier(string modifier)
    {
        for (int i = 0; i < construct.maxCharsUsingObject; i++)
        {
            if (Slots[i].slotState == CharUsingConstruct.State.Working &&  Slots[i].controller.character.modifiers.hasModifier(modifier))
            {
                return true;
            }
        }
        return false;
    }
    
    public CharacterStateController getAnyUser()
    {
        for (int i = 0; i < construct.maxCharsUsingObject; i++)
        {
            var usr = getUserAtSlot(i);
            var state = usr.slotState;
            
            if (state != CharUsingConstruct.State.Empty && state != CharUsingConstruct.State.WaitingForFreeCharacter && usr.controller != null )
            {
                return usr.controller;
            }
        }

        return null;
    }
    
    /// <summary>
    /// Same search as AnySimWithTrait, but without the null check on the slot's controller;
    /// hasTrait returns -1 when the trait is absent.
    /// </summary>
    public bool AnySimWitTrait(string trait)
    {
        for (int i = 0; i < construct.maxCharsUsingObject; i++)
        {
            if (Slots[i].slotState == CharUsingConstruct.State.Working &&  Slots[i].controller.character.characterTraits.hasTrait(trait) != -1)
            {
                return true;
            }
        }
        return false;
    }
    
    public bool AnySimWithTrait(string trait)
    {
        for (var i = 0; i < construct.maxCharsUsingObject; i++)
        {
            if (Slots[i].slotState == CharUsingConstruct.State.Working &&  Slots[i].controller != null && Slots[i].controller.character.characterTraits.hasTrait(trait) != -1)
            {
                return true;
            }
        }

        return false;
    }

    public Action OnConstructionStarted = () => { };

    /// <summary>
    /// First slot within maxCharsUsingObject that is Empty or WaitingForFreeCharacter, or -1 when
    /// every usable slot is taken.
    /// </summary>
    public int getFreeSlotIndex()
    {
        for (int i = 0; i < construct.maxCharsUsingObject; i++)
        {
            var slotState = getUserAtSlot(i).slotState;
            
            if (slotState == CharUsingConstruct.State.Empty || slotState == CharUsingConstruct.State.WaitingForFreeCharacter)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Counts Working slots across all ten slots, not just the first maxCharsUsingObject.
    /// </summary>
    public int getUsersCount()
    {
        int counter = 0;
        for (int i = 0; i < Slots.Length; i++)
        {
            if (Slots[i].slotState == CharUsingConstruct.State.Working)
            {
                counter++;
            }
        }

        return counter;
    }

    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, an Empty slot always counts as free, while a
    /// WaitingForFreeCharacter slot counts only for the three provide roles. The role is read
    /// through the slot's back-reference, which is this building's construct.
    /// </summary>
    public bool hasFreeSlot()
    {
        for (int i = 0; i < construct.maxCharsUsingObject; i++)
        {
            var role = Slots[i].construction.construct.role;
            if (Slots[i].slotState == CharUsingConstruct.State.Empty ||
                Slots[i].slotState == CharUsingConstruct.State.WaitingForFreeCharacter &&
                (role == BaseConstruction.BuildingRole.PROVIDE 
                 || role == BaseConstruction.BuildingRole.PRODUCTION_PROVIDE 
                 || role == BaseConstruction.BuildingRole.MANUFACTURE_PROVIDE))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Compares the Working-only count against the capacity, so slots that are reserved or waiting
    /// for resources do not make the building full.
    /// </summary>
    public bool getBuildingFull()
    {
        return charsUsingConstruction >= construct.maxCharsUsingObject;
    }

    public void addResourceAddText(string text, Sprite resSprite)
    {
        resourceTextAnimator.addProductInfoText(this, text, resSprite);
    }

    public void pauseBuildingsAnimations(bool pause)
    {
        for (int i = 0; i < layersObjects.Count; i++)
        {
            layersObjects[i].pauseAnimation(pause);
        }

        for (int i = 0; i < layersForUseByChar.Count; i++)
        {
            layersForUseByChar[i].pauseAnimation(pause);
        }
    }

    /// <summary>
    /// Works out the three warning flags from the current product type and passes them to
    /// setWarning, which shows at most one of them. It runs every update once no dig is pending.
    /// </summary>
    public void tryWarning()
    {
        var productType = construct.productManagement.getType(construct.role);

        bool showNoRes = productType.showWarningNoResources 
                         && (productionState == BuildingProductionState.NO_RESOURCES 
                             || productionState == BuildingProductionState.NO_WORKERS_AND_RESOURCES);
        
        // The no-sinners warning also needs slot 0 to be free, so a building with at least its
        // first slot taken does not show it.
        bool showNoSims = productType.showWarningNoSims
                          && (productionState == BuildingProductionState.NO_WORKERS || productionState == BuildingProductionState.NO_WORKERS_AND_RESOURCES)
                          && getFreeSlotIndex() == 0;
        
        bool showNoPath = !reachableBySim
                          && productType.showWarningNoPath && (status == ConstructionStatus.PREPARE || status == ConstructionStatus.CONSTRUCTING);
        
        setWarning(showNoRes, showNoSims, showNoPath);
    }

    //------------------Warning

    private void setWarning(bool noResources = false, bool noSims = false, bool noPath = false)
    {
        // A disabled building never shows a warning, and the cloud's visibility is forced to match
        // this flag at the end.
        bool showWarning = (noResources || noSims || noPath) && !IsDisabled;

        if (showWarning)
        {
            // Priority order: missing resources wins over missing sinners, which wins over no
            // path.
            if (noResources)
            {
                warningObj?.setShow(true);
                warningObj?.setType(BuildingWarningSprite.WarningType.NoResource);
                
                // The position callback is invoked only the first time any warning is shown; after
                // that the local position is set directly from the cloud's stored offsets.
                if (!warningWasSetOnce)
                {
                    warningObj?.onSetPosition?.Invoke(BuildingWarningSprite.WarningType.NoResource);
                    warningWasSetOnce = true;
                }

                warningObj.transformCached.localPosition = warningObj.posNoResources;
                noResourcesTextAnimator.showNoResourcesText(this);

                // Manufacturing buildings also post a NO_RESOURCES notification, unless they are
                // being deconstructed or are disabled.
                if (construct.role == BaseConstruction.BuildingRole.MANUFACTURE 
                    && currentState != BuildingGameplayState.DECONSTRUCT 
                    && !IsDisabled)
                {
                    GlobalDataContainer.It.NotificationsManager.AddNotification(NotificationType.NO_RESOURCES, this, construct.GetNoResourceParams());    
                }
            }
            else if (noSims)
            {
                warningObj?.setShow(true);
                warningObj?.setType(BuildingWarningSprite.WarningType.NoSinners);
                
                if (!warningWasSetOnce)
                {
                    warningObj?.onSetPosition?.Invoke(BuildingWarningSprite.WarningType.NoSinners);
                    warningWasSetOnce = true;
                }

                warningObj.transformCached.localPosition = warningObj.posNoSinners;

                // Sinners-missing replaces a resources warning, so any earlier NO_RESOURCES
                // notification is withdrawn.
                if (construct.role == BaseConstruction.BuildingRole.MANUFACTURE)
                {
                    GlobalDataContainer.It.NotificationsManager.TryRemoveNotification(NotificationType.NO_RESOURCES, this);
                }

                noResourcesTextAnimator.hideNoResourcesText();
            }else if (noPath)
            {
                warningObj?.setShow(true);
                warningObj?.setType(BuildingWarningSprite.WarningType.NoPath);
                
                if (!warningWasSetOnce)
                {
                    warningObj?.onSetPosition?.Invoke(BuildingWarningSprite.WarningType.NoPath);
                    warningWasSetOnce = true;
                }

                warningObj.transformCached.localPosition = warningObj.posNoWalkable;

                noResourcesTextAnimator.hideNoResourcesText();
            }
        }
        else
        {
            noResourcesTextAnimator.hideNoResourcesText();
            GlobalDataContainer.It.NotificationsManager.TryRemoveNotification(NotificationType.NO_RESOURCES, this);
        }

        warningObj?.setShow(showWarning);
    }

    /// <summary>
    /// Upgrade level 1 unlocks green crystals and level 2 blue crystals for the crystals building.
    /// Artifact buildings unlock artifacts at any level. setAsBuild calls this with the current
    /// timesUpgraded and upgrades call it after incrementing, so a freshly built crystals building
    /// unlocks green and its first upgrade unlocks blue.
    /// </summary>
    private void UpdateGameUnlocksByBuilding(int upgrade)
    {
        // crystals build unlocks crystals UI
        if (construct.role == BaseConstruction.BuildingRole.CRYSTALS)
        {
            if (upgrade == 1)
            {
                GlobalDataContainer.It.resourcesControl.UnlockGreenCrystals();
            }
            else if (upgrade == 2)
            {
                GlobalDataContainer.It.resourcesControl.UnlockBlueCrystals();
            }
        }
        // artifacts unlocks artifacts
        else if (construct.role == BaseConstruction.BuildingRole.ARTIFACTS)
        {
            GlobalDataContainer.It.ArtifactsController.UnlockArtifacts();
        }
    }
    
    /// <summary>
    /// Swaps construct for the upgraded one, rebuilds layers and fills work points to the new
    /// maximum. A working building sends its working users back to WaitingForResources. A building
    /// still under construction ends its users' use and re-enters its construction state. In either
    /// case resources are charged first, from the current construct's upgrade cost.
    /// </summary>
    public virtual void upgradeFromGameplay(BaseConstruction upgradeConstruction)
    {
        if (status == ConstructionStatus.WORKING)
        {
            // The cost is read from the old construct, so this must run before construct is
            // replaced.
            takeResourcesForUpgrade();

            timesUpgraded++;
            UpdateGameUnlocksByBuilding(timesUpgraded);

            construct = upgradeConstruction;
            // The upgraded building starts complete, so isConstructed is true right after the
            // swap.
            currentWorkPoints = construct.workPointsToBuild;
            destroyLayers();
            createLayers();

            if (getUsersCount() > 0 && charsUsingConstruction > 0)
            {
                var usersToReset = charsUsingConstruction;
                for (int i = 0; i < usersToReset; i++)
                {
                    // Each assignment fires SlotStateChangedHandler, which lowers
                    // charsUsingConstruction, so the bound is taken before the loop.
                    Slots[i].slotState = CharUsingConstruct.State.WaitingForResources;
                }
            }

            // Re-applies the current gameplay state so the freshly created layers pick it up.
            construct.setOnWorkingState(this);
            changeGameplayState(currentState);
        }

        if (status == ConstructionStatus.CONSTRUCTING)
        {
            takeResourcesForUpgrade();

            timesUpgraded++;
            UpdateGameUnlocksByBuilding(timesUpgraded);

            construct = upgradeConstruction;
            currentWorkPoints = construct.workPointsToBuild;
            destroyLayers();
            createLayers();

            if (charsUsingConstruction > 0)
            {
                setUseAsOverForAll();
            }

            construct.setOnConstructionState(this);
        }

        setPositionOfTheTextAndClouds(upgradeConstruction);
        GlobalDataContainer.It.hellProgressController.CheckTasks();
    }

    /// <summary>
    /// Applies one upgrade step while loading. timesUpgraded and unlocks advance even when there is
    /// no upgrade option or the building is a monument, in which case construct stays as it is.
    /// </summary>
    public void upgradeFromSave()
    {
        timesUpgraded++;
        UpdateGameUnlocksByBuilding(timesUpgraded);

        if (construct.desc.upgradeBuildingOption == null || construct.role == BaseConstruction.BuildingRole.MONUMENT)
            return;

        construct = construct.desc.upgradeBuildingOption;
        currentWorkPoints = construct.workPointsToBuild;
        destroyLayers();
        createLayers();


        construct.setOnWorkingState(this);
        changeGameplayState(currentState);

        setPositionOfTheTextAndClouds(construct);
    }

    /// <summary>
    /// Only a real change releases all ten slots, ends use for everyone, clears the NO_RESOURCES
    /// notification and resets the cycle timer. The disabled text and warnings are refreshed on
    /// every call.
    /// </summary>
    public void SetDisabled(bool value)
    {
        if (IsDisabled != value)
        {
            IsDisabled = value;
            
            if (IsDisabled)
            {
                for (int i = 0; i < Slots.Length; i++)
                {
                    // ReleaseSlot(false) leaves Empty slots as they are instead of reserving them.
                    Slots[i].ReleaseSlot(false);
                }

                setUseAsOverForAll();
                GlobalDataContainer.It.NotificationsManager.TryRemoveNotification(NotificationType.NO_RESOURCES, this);
            }
            
            CycleTimer = 0f;
        }

        deactivatedTextAnimator.setDisabledText(this, value);
        tryWarning();
    }
    
    /// <summary>
    /// Only SpriteConstruction buildings get their warning offsets recomputed. The offsets are the
    /// sprite height plus the per-type cloud offsets, and the cloud is re-parented and re-scaled to
    /// 0.5.
    /// </summary>
    private void setPositionOfTheTextAndClouds(BaseConstruction constr)
    {
        SpriteConstruction sc = constr as SpriteConstruction;
        if (sc != null)
        {
            posNoResources = Vector2.zero;
            posNoSinners = Vector2.zero;
            posNoWalkable = Vector2.zero;

            posNoResources.y += sc.getHeight();
            posNoSinners.y += sc.getHeight();
            posNoWalkable.y += sc.getHeight();
            
            if(warningObj != null)
            {
                warningObj.transformCached.SetParent(transform);
                warningObj.transformCached.position = Vector3.zero;
                warningObj.transformCached.localScale = new Vector3(0.5f, 0.5f, 1);

                posNoResources += sc.warningCloudOffset;
                posNoSinners += sc.warningCloudOffsetNoSinners;
                posNoWalkable += sc.warningCloudOffsetNoPath;

                warningObj.posNoResources = posNoResources;
                warningObj.posNoSinners = posNoSinners;
                warningObj.posNoWalkable = posNoWalkable;

                // Moves the cloud to the offset for whatever warning type it currently shows,
                // using the new values.
                warningObj.onSetPosition(warningObj.warningType);
            }

            if (sc.productManagement.manufactureType.showWarningNoResources ||
                sc.productManagement.provideType.showWarningNoResources ||
                sc.productManagement.productionProvideType.showWarningNoResources ||
                sc.productManagement.manufactureProvideType.showWarningNoResources ||
                sc.productManagement.productionType.showWarningNoResources ||
                sc.productManagement.tortureType.showWarningNoResources)
            {
                noResourcesTextAnimator.showNoResourcesText(this);
                noResourcesTextAnimator.hideNoResourcesText();
                noResourcesTextAnimator.showNoResourcesText(this);
            }
        }
    }

    /// <summary>
    /// Subtracts each cost resource and refreshes the UI after each one; it does not check for
    /// enough stock, which canUpgrade does.
    /// </summary>
    private void takeResourcesForUpgrade()
    {
        foreach (var res in construct.desc.upgradeCost.resourceValues)
        {
            GlobalDataContainer.It.resourcesControl.addResource(-res.value, res.type);
            GlobalDataContainer.It.resourcesControl.updateUI();
        }
    }

    /// <summary>
    /// Both layer lists own their GameObjects, so the objects are destroyed and the lists cleared
    /// before createLayers builds them again.
    /// </summary>
    private void destroyLayers()
    {
        foreach (var lay in layersObjects)
        {
            Destroy(lay.gameObject);
        }

        layersObjects.Clear();

        foreach (var lay in layersForUseByChar)
        {
            Destroy(lay.gameObject);
        }

        layersForUseByChar.Clear();
    }

    /// <summary>
    /// Creates one child GameObject per non-null layer definition. The name includes the index so
    /// duplicate layer names stay distinct. Each object is placed at its local offset and scale and
    /// initialised with the shared main animator. Null entries are skipped, so a list index can
    /// differ from the definition index.
    /// </summary>
    private void createLayers()
    {
        for (int i = 0; i < construct.layers.Length; ++i)
        {
            if (construct.layers[i] == null)
            {
                continue;
            }

            GameObject layerGameObject =
                new GameObject("ConstructionLayer" + "_" + construct.layers[i].LayerName + "_" + i);
            
            Transform layerTransform = layerGameObject.transform;
            layerTransform.SetParent(transform);
            layerTransform.localPosition = construct.layers[i].localPositionOffset;
            layerTransform.localScale = construct.layers[i].localScale;

            ConstructionLayerObject constructionLayerObject = layerGameObject.AddComponent<ConstructionLayerObject>();
            constructionLayerObject.init(construct.layers[i], this, construct.mainAnimator);
            layersObjects.Add(constructionLayerObject);
        }

        // Character-use layers are indexed by slot in addUser and SlotStateChangedHandler, so
        // their order has to match slot order.
        for (int i = 0; i < construct.layersForCharUse.Length; ++i)
        {
            if (construct.layersForCharUse[i] == null)
            {
                continue;
            }

            GameObject layerGameObject = new GameObject("ConstructionLayerCharUse"
                                                        + "_" + construct.layersForCharUse[i].LayerName + "_" + i);
            Transform layerTransform = layerGameObject.transform;
            layerTransform.SetParent(transform);
            layerTransform.localPosition = construct.layersForCharUse[i].localPositionOffset;
            layerTransform.localScale = construct.layersForCharUse[i].localScale;

            ConstructionLayerObject constructionLayerObject = layerGameObject.AddComponent<ConstructionLayerObject>();
            constructionLayerObject.init(construct.layersForCharUse[i], this, construct.mainAnimator);
            layersForUseByChar.Add(constructionLayerObject);
        }
    }

    /// <summary>
    /// Must run before any other member that touches Slots, since the array holds nulls until this
    /// loop fills it. The position is pos_ plus the construction's local offset. The method creates
    /// layers, blocks the ground row under the building when lockGround is set, adds the audio
    /// controller, and raises the build-request event with fromGameplay.
    /// </summary>
    public virtual void init(Vector2 pos_, BaseConstruction constr, GameObject progressBarObj, GameObject warning, bool fromGameplay = true)
    {
        for (int i = 0; i < Slots.Length; i++)
        {
            Slots[i] = new CharUsingConstruct(this, i);
        }

        status = ConstructionStatus.PREPARE;
        this.construct = constr;
        this.pos = pos_ + constr.localOffset;
        transformCached.position = pos;
        construct.setOnPrepareForBuildState(this);

        showProgressBar(false);
        sr = gameObjectCached.GetComponentCached<SpriteRenderer>();

        // The warning parameter must not be null here, because it is dereferenced before the null
        // check that follows.
        warningObj = warning.GetComponentCached<BuildingWarningSprite>(true);
        warningObj.setShow(false);

        posNoResources = Vector2.zero;
        posNoSinners = Vector2.zero;
        posNoWalkable = Vector2.zero;
        
        posNoResources.y += construct.getHeight();
        posNoSinners.y += construct.getHeight();
        posNoWalkable.y += construct.getHeight();

        if (warningObj != null)
        {
            warningObj.transformCached.SetParent(transform);
            warningObj.transformCached.position = Vector3.zero;
            warningObj.transformCached.localScale = new Vector3(0.5f, 0.5f, 1);

            posNoResources += construct.warningCloudOffset;
            posNoSinners += construct.warningCloudOffsetNoSinners;
            posNoWalkable += construct.warningCloudOffsetNoPath;
        
            warningObj.posNoResources = posNoResources;
            warningObj.posNoSinners = posNoSinners;
            warningObj.posNoWalkable = posNoWalkable;
            
            // The callback ignores its argument and positions the cloud from its current
            // warningType, using the offsets captured in this object.
            warningObj.onSetPosition = (warningType) =>
            {
                if (warningObj.warningType == BuildingWarningSprite.WarningType.NoResource)
                {
                    warningObj.transformCached.localPosition = posNoResources;

                }else if (warningObj.warningType == BuildingWarningSprite.WarningType.NoPath)
                {
                    warningObj.transformCached.localPosition = posNoWalkable;
                }else if(warningObj.warningType == BuildingWarningSprite.WarningType.NoSinners)
                {
                    warningObj.transformCached.localPosition = posNoSinners;
                }
            };
        }
        else
        {
            Debug.Log("ConstructionObject warningObj null");
        }

        createLayers();

        if (construct.lockGround)
        {
            blockedPositions.Clear();
            
            // Blocks one row of cells directly below the building. Example: pos (10,5) with a
            // bottom size of 3 blocks (10,4), (11,4) and (12,4). setAsDestroyed removes the same
            // list.
            Vector2[] positions = new Vector2[construct.getBottomSize()];

            var posInWorld = pos;
            for (int i = 0; i < positions.Length; i++)
            {
                positions[i] = new Vector2(posInWorld.x + i, posInWorld.y - 1);
            }

            GlobalDataContainer.It.map.blockerLayer.addBlockElements(positions);
            this.blockedPositions = positions.ToList();
        }

        CreateAudioController();
        OnConstructionBuildRequest(fromGameplay);
        HandleOutlineColorChange(false);
        
        // For replace group 2 on a locked, undug cell, shows an unmasked outline at order 4100
        // until setAsBuild digs the cell.
        if (construct.desc.ReplaceConstrGroup == 2)
        {
            var cell = GlobalDataContainer.It.mapInfo.map.GetCellAt((int)pos.x, (int)pos.y);
            if (!cell.digged && cell.locked)
            {
                CreateSpecialOutline(constr, SpriteMaskInteraction.None, 4100);
            }
        }

        if (construct.constructionID == 2011)
        {
            gameObject.AddComponent<Snowman>();
        }
    }

    public void UpdateLayers()
    {
        destroyLayers();
        createLayers();
    }

    /// <summary>
    /// Only working buildings switch material and sorting for the overlay; calls in other stages do
    /// nothing.
    /// </summary>
    public virtual void setAsOverlay(bool set)
    {
        if (status != ConstructionStatus.WORKING)
        {
            return;
        }

        if (set)
        {
            sr.sharedMaterial = GlobalDataContainer.It.mainSettings.overlayMaterial;
            sr.sortingOrder = GlobalDataContainer.It.mainSettings.renderOrderForOverlay;
            sr.sortingLayerName = "Overlay";
        }
        else
        {
            sr.sharedMaterial = GlobalDataContainer.It.mainSettings.defaultMaterial;
            sr.sortingOrder = construct.renderLayer;
            sr.sortingLayerName = "Default";
        }
    }

    /// <summary>
    /// Reached from changeGameplayState when a building named "Dirt" goes to DEFAULT or IDLE. It
    /// turns the cell under the building into undug, unwalkable soil with 100 dig points, redraws
    /// tile layers 1 and 4, rebuilds walkability and pathfinding, tells characters, queues this
    /// building for removal and refreshes the blocker's visibility.
    /// </summary>
    void MakeDirtHere()
    {
        MapDataInfo mp = GlobalDataContainer.It.mapInfo;
        int x = (int) pos.x;
        int y = (int) pos.y;
            
        // Grid index is columnsCount * x + y. Example: with 50 columns, cell (3,7) is element 157.
        GroundCellHolder cell = mp.map.grid[mp.map.columnsCount * x + y];
        cell.groundType = GlobalDataContainer.It.resourceSoil.groundType;
        cell.resource = null;
        cell.digPoints = 100;
        cell.digged = false;
        cell.isDirtByPlayer = true;
        
        cell.setGroundWalkable(false);
        
        Vector3Int point = new Vector3Int(x, y, 0);
            
        BaseMapLayer resourcesLayerPlayer = GlobalDataContainer.It.MapLayerController.tileLayers[1];
        BaseMapLayer resourcesLayerMonster = GlobalDataContainer.It.MapLayerController.tileLayers[4];
            
        resourcesLayerPlayer.tilemap.SetTile(point, resourcesLayerPlayer.getTileFor(cell));
        resourcesLayerMonster.tilemap.SetTile(point, resourcesLayerMonster.getTileFor(cell));
        resourcesLayerPlayer.tilemap.RefreshTile(point);
        resourcesLayerMonster.tilemap.RefreshTile(point);
            
        GlobalDataContainer.It.mapInfo.map.updateWalkable();
        GlobalDataContainer.It.aStarController.updateAStarMap();
        GlobalDataContainer.It.charsMgr.UpdateAllDigged(new Vector2(x, y));
        
        GlobalDataContainer.It.constrMgr.ConstructionsToRemove.Add(this);

        var posList = new List<Vector2>();
        posList.Add(pos);
        BlockMapElement toRefreshVisibility = GlobalDataContainer.It.map.blockerLayer.logic.GetElement(posList);
        if (toRefreshVisibility != null)
        {
            toRefreshVisibility.RefreshVisibility();
        }
    }

    /// <summary>
    /// Stores the state and pushes it to all normal layers. DECONSTRUCT also releases every slot,
    /// lifts the progress bar above the building and withdraws the resource notification. DEFAULT
    /// and IDLE hide the bar, and for Dirt they convert the cell and return before floors are
    /// updated.
    /// </summary>
    public virtual void changeGameplayState(BuildingGameplayState newState)
    {
        currentState = newState;

        if (layersObjects.Count > 0)
        {
            foreach (var item in layersObjects)
            {
                item.onChangeState(newState);
            }
        }

        if(newState == BuildingGameplayState.DECONSTRUCT)
        {
            for(int i = 0; i < Slots.Length; ++i)
            {
                ReleaseSinnerFromSlot(i);
            }
            
            // A deconstruct render layer of -1 means none was set, so the bar goes one above the
            // building's own layer.
            progressBar?.setRenderOrder(construct.renderLayer_ProgressBar_Deconstruct != -1
                ? construct.renderLayer_ProgressBar_Deconstruct
                : construct.renderLayer + 1);
            GlobalDataContainer.It.NotificationsManager.TryRemoveNotification(NotificationType.NO_RESOURCES, this);
        }
        
        if (newState == BuildingGameplayState.DEFAULT || newState == BuildingGameplayState.IDLE)
        {
            showProgressBar(false);
            if (construct != null && construct.constructionName.Equals("Dirt"))
            {
                MakeDirtHere();
                return;
            }
        }

        // USED_BY is skipped for character layers because SlotStateChangedHandler sets each of
        // those per slot.
        if (layersForUseByChar.Count > 0 && newState != BuildingGameplayState.USED_BY)
        {
            foreach (var item in layersForUseByChar)
            {
                item.onChangeState(newState);
            }
        }

        GlobalDataContainer.It.constrMgr.UpdateFloorsInConstructions();
    }

    public virtual bool isConstructedAt(Vector2 testPos)
    {
        return construct.isPositionInConstruction(pos, testPos);
    }

    /// <summary>
    /// Spawns floating 3D text at the building centre that rises from 0.9 to 1.3 above pos. The
    /// scale animation runs from 1 to 1, and the colour animation yoyos twice toward opaque white.
    /// </summary>
    public virtual void showNoEnoughResourcesToUseInfo(string textIn = "Not enough resources to use")
    {
        Vector3 p = construct.getConstructionCenterPosition(pos);
        TextElement text = GlobalDataContainer.It.textAnimManager.CreateTextElement(TextType.Text3D, textIn, p,
            Color.white, 3f, 1.0f);

        TMPro.TextMeshPro tmpText = (TMPro.TextMeshPro) text.getNativeText();
        tmpText.alignment = TMPro.TextAlignmentOptions.Center;
        tmpText.font = GlobalDataContainer.It.mainSettings.defaultFont;
        tmpText.sortingOrder = 3000;

        TextAnimationMovement textMove = new TextAnimationMovement();
        textMove.SetAnimationSpeed(1.0f);
        textMove.SetLoops(LoopType.Restart, 1);
        textMove.SetStartPosition(new Vector3(pos.x + 0.5f, pos.y + 0.9f, 0.0f));
        textMove.SetEndPosition(new Vector3(pos.x + 0.5f, pos.y + 1.3f, 0.0f));

        text.AddOnShowAnimation(textMove);

        TextAnimationScale textScale = new TextAnimationScale();
        textScale.SetAnimationSpeed(1.0f);
        textScale.SetLoops(LoopType.Restart, 1);
        textScale.SetStartScale(new Vector3(1.0f, 1.0f, 1.0f));
        textScale.SetEndScale(new Vector3(1.0f, 1.0f, 1.0f));

        text.AddOnShowAnimation(textScale);

        TextAnimationColor textColor = new TextAnimationColor();
        textColor.SetAnimationSpeed(1.0f);
        textColor.SetEndColor(new Color(1, 1, 1, 1));
        textColor.SetLoops(LoopType.Yoyo, 2);

        text.AddOnShowAnimation(textColor);

        text.OnShowAnimation();
    }

    //controller commands

    public void addOutOfBuildingUser(CharacterStateController ctrl)
    {
        if (charsUsingConstruction == 0)
        {
            changeGameplayState(BuildingGameplayState.IDLE);
        }
        
        ctrl.character.OnStartedUsingConstruction(this);
    }

    /// <summary>
    /// Replaces the slot object with a fresh one. It starts Working, or WaitingForResources when
    /// production lacks resources. The method always returns true and does not check whether the
    /// slot was free.
    /// </summary>
    public bool addUser(CharacterStateController ctrl, int slot)
    {
        CharUsingConstruct usr = new CharUsingConstruct(this, slot);
        usr.controller = ctrl;
        usr.usingTime = 0;
        usr.cyclesCount = 0;
        usr.useOver = false;
        // The setter runs SlotStateChangedHandler before the new object is stored in Slots, so
        // that first recount still sees the old slot.
        usr.slotState = productionState == BuildingProductionState.NO_RESOURCES || productionState == BuildingProductionState.NO_WORKERS_AND_RESOURCES ? CharUsingConstruct.State.WaitingForResources : CharUsingConstruct.State.Working;

        Slots[slot] = usr;
        // The self-assignment fires the setter again now that the object is in Slots, so the
        // handler recounts with the new user included.
        Slots[slot].slotState = Slots[slot].slotState;

        if (layersForUseByChar != null && layersForUseByChar.Count > 0)
        {
            // Assumes there is a character layer for every slot index; CharUseIndex is only set
            // when such layers exist.
            layersForUseByChar[slot].onChangeState(usr.slotState == CharUsingConstruct.State.Working
                ? BuildingGameplayState.USED_BY
                : BuildingGameplayState.IDLE);

            ctrl.CharUseIndex = slot;
        }

        ctrl.character.StartUsingConstruction(this);

        // Locks the timer of the construction's cycle-end modifier while the character works here;
        // RemoveModifierLockTime unlocks it.
        if (construct.modifierOnCycleEnd != null)
        {
            var mod = ctrl.character.modifiers.getActiveModifier(construct.modifierOnCycleEnd);
            if (mod != null)
            {
                mod.lockTime = true;
            }
        }

        return true;
    }

    /// <summary>
    /// The index must be below the number of Working slots, so with two working users only indexes
    /// 0 and 1 pass. An index of -1 passes that check and then returns false.
    /// </summary>
    public bool setUseAsOverFor(int index, bool fromPanel = false)
    {
        if (charsUsingConstruction == 0 || index >= charsUsingConstruction )
        {
            return false;
        }

        if (index != -1)
        {
            Slots[index].setAsUseOver();
            
            // A slot on Break (character walking back) is emptied and its user removed at once
            // instead of just being flagged.
            if (Slots[index].slotState == CharUsingConstruct.State.Break)
            {
                Slots[index].slotState = CharUsingConstruct.State.Empty;
                Slots[index].controller.cancelCommand(this);
                removeUser(Slots[index].controller, true);
            }
            else if (fromPanel)
            {
                Slots[index].controller.cancelAllCommands();
                
                if (Slots[index].controller.currentReturnToConstruction != null
                    && Slots[index].controller.currentReturnToConstruction == this)
                {
                    Slots[index].controller.currentReturnToConstruction = null;
                }
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Flags the first slot holding ctrl, whatever its state, but only while at least one slot is
    /// Working.
    /// </summary>
    public bool setUseAsOverFor(CharacterStateController ctrl)
    {
        if (charsUsingConstruction == 0) return false;

        if (ctrl != null)
        {
            for (int i = 0; i < Slots.Length; i++)
            {
                if (Slots[i] != null && Slots[i].controller == ctrl)
                {
                    Slots[i].setAsUseOver();
                    return true;
                }
            }

            return false;
        }

        return false;
    }

    /// <summary>
    /// Does nothing when no slot is Working; otherwise every slot with a controller is flagged,
    /// including ones on Break or waiting.
    /// </summary>
    public void setUseAsOverForAll()
    {
        if (charsUsingConstruction == 0) return;

        for (int i = 0; i < Slots.Length; i++)
        {
            if (Slots[i].controller != null)
            {
                Slots[i].setAsUseOver();
            }
        }
    }

    /// <summary>
    /// Frees every slot, hides the no-resources text and reverses the building's global unlock.
    /// Note that crystals lock blue only here.
    /// </summary>
    public void DeconstructFinishHandler()
    {
        for (int i = 0; i < Slots.Length; ++i)
        {
            ReleaseSinnerFromSlot(i);
        }

        noResourcesTextAnimator.hideNoResourcesText();
        
        if (construct.role == BaseConstruction.BuildingRole.MARKET)
        {
            GlobalDataContainer.It.marketController.MarketConstructionDeconstructHandler();
        }
        else if (construct.role == BaseConstruction.BuildingRole.ARTIFACTS)
        {
            GlobalDataContainer.It.ArtifactsController.LockArtifacts();
        }
        else if (construct.role == BaseConstruction.BuildingRole.CRYSTALS)
        {
            GlobalDataContainer.It.resourcesControl.LockBlueCrystals();
        }
    }

    /// <summary>
    /// For active states the character is detached completely: commands cancelled, return target
    /// cleared, current construction nulled, brain state restored, collider reset. Then removeUser
    /// empties Working and coming slots. A WaitingForResources slot stays as it is unless the
    /// character is in limbo.
    /// </summary>
    public void ReleaseSinnerFromSlot(int slotIndex)
    {
        var state = Slots[slotIndex].slotState;
        
        if (state == CharUsingConstruct.State.Working || state == CharUsingConstruct.State.WaitingForComingCharacter || state == CharUsingConstruct.State.WaitingForResources)
        {
            Slots[slotIndex].controller.stopUsingConstruction();
            Slots[slotIndex].controller.cancelAllCommands();

            if (Slots[slotIndex].controller.currentReturnToConstruction == this)
            {
                Slots[slotIndex].controller.currentReturnToConstruction = null;
            }

            Slots[slotIndex].controller.CurrentConstruction = null;
            Slots[slotIndex].controller.changeControllerState(Slots[slotIndex].controller.brainState);
            Slots[slotIndex].controller.setCollider();

            Slots[slotIndex].construction.removeUser(Slots[slotIndex].controller);
        }
        else if (state == CharUsingConstruct.State.Break &&
                 Slots[slotIndex].controller.currentReturnToConstruction == this)
        {
            if (Slots[slotIndex].controller.currentReturnToConstruction == this)
            {
                Slots[slotIndex].construction.removeUser(Slots[slotIndex].controller);
                Slots[slotIndex].controller.currentReturnToConstruction = null;
            }
        }
    }
    
    public void RemoveModifierLockTime(Character ch)
    {
        if (construct.modifierOnCycleEnd != null)
        {
            var mod = ch.modifiers.getActiveModifier(construct.modifierOnCycleEnd);
            if (mod != null)
            {
                mod.lockTime = false;
            }
        }
    }

    //controller commands

    public bool removeUser(CharacterStateController charControl, bool isOut = false)
    {
        int usrIndex = getUserSlotIndex(charControl);
        
        if (usrIndex != -1)
        {
            if (Slots[usrIndex].slotState == CharUsingConstruct.State.Working ||
                Slots[usrIndex].slotState == CharUsingConstruct.State.WaitingForComingCharacter)
            {
                Slots[usrIndex].slotState = CharUsingConstruct.State.Empty;
                charControl.CharUseIndex = -1;
                return true;
            }
            else
            {
                if (charControl.character.IsInLimbo)
                {
                    Slots[usrIndex].slotState = CharUsingConstruct.State.Empty;
                }
                charControl.CharUseIndex = -1;
            }

            return true;
        }

        charControl.CharUseIndex = -1;
        return false;
    }

    /// <summary>
    /// True when ctrl has no Working slot here, or when its Working slot has been flagged as
    /// use-over.
    /// </summary>
    public bool isUseOver(CharacterStateController ctrl)
    {
        int usrIndex = -1;
        for (int i = 0; i < Slots.Length; ++i)
        {
            if (Slots[i].controller == ctrl && Slots[i].slotState == CharUsingConstruct.State.Working)
            {
                usrIndex = i;
                break;
            }
        }

        return usrIndex == -1 || Slots[usrIndex].useOver;
    }

    public bool isConstructionFull()
    {
        if (isConstructed() == true && construct.canBeUsedByCharacter == true &&
            getBuildingFull() == true)
        {
            return true;
        }

        return false;
    }

    public bool canBeUsedByCharacters()
    {
        return construct.canBeUsedByCharacter;
    }

    public bool isBuildingLocked()
    {
        return construct.isBuildingLocked(pos);
    }

    public virtual bool canBeUsed(bool checkCommingTo = false)
    {
        if (isConstructed() == false)
        {
            return false;
        }

        if (construct.canBeUsedByCharacter == false)
        {
            return false;
        }
        
        return true;
    }
    
    public virtual bool canBeUsedDirectlyByPlayer()
    {
        return construct.canByUsedDirectlyByPlayer;
    }
    
    public virtual bool isEnoughResourcesToUseConstruction()
    {
        var type = construct.productManagement.getType(construct.role);
        return construct.productManagement.enoughResourcesToProduceProvide(type, false);
    }

    //basic logic
    public float updateWorkPoints(float offset)
    {
        calculateConstructTime(offset);

        // The bar appears when deconstruction starts from a fully built state.
        if (offset < 0 && currentWorkPoints == construct.workPointsToBuild)
        {
            showProgressBar(true);
        }

        var newWorkPoints = Mathf.Clamp(currentWorkPoints + offset, 0, construct.workPointsToBuild);
        var charsMgr = GlobalDataContainer.It.charsMgr;
        
        // A Dirt building cannot finish while a sim stands on its cell: points are held and the
        // bar blinks. (int)(20*t) % 10 < 5 keeps it on for 0.25 s of every 0.5 s.
        if (newWorkPoints == construct.workPointsToBuild && construct.constructionName.Equals("Dirt") && charsMgr.AnySimOnPos((int)pos.x, (int)pos.y))
        {
            showProgressBar((int)(20 * Time.time) % 10 < 5);
            progressBar?.update(1);
            return currentWorkPoints;
        }
        
        currentWorkPoints = newWorkPoints;

        progressBar?.update(currentWorkPoints / construct.workPointsToBuild);

        // Either end of the range hides the bar; construction 3004 also attaches the cookies
        // component and shows its how-to panel once per session.
        if ((offset < 0 && currentWorkPoints == 0) || currentWorkPoints == construct.workPointsToBuild)
        {
            showProgressBar(false);

            if (construct.constructionID == 3004)
            {
                cookiesHowTo = GameObject.FindObjectOfType<tag>().gameObject;
                if (!CookiesProduction.wasHowToDisplayed)
                {
                    CookiesProduction.wasHowToDisplayed = true;
                    cookiesHowTo.transform.GetChild(0).gameObject.SetActive(true);
                }
                gameObject.AddComponent<CookiesProduction>();
            }
        }

        return currentWorkPoints;
    }

    public float GetRequiredWorkPoints()
    {
        return construct.workPointsToBuild - currentWorkPoints;
    }

    /// <summary>
    /// Example: max 100, current 40 and offset 2 give (60 / 2) * deltaTime = 30 * deltaTime. Zero
    /// offsets are skipped to avoid dividing by zero.
    /// </summary>
    public void calculateConstructTime(float offset)
    {
        if (offset == 0)
        {
            return;
        }

        timeToConstruct = ((construct.workPointsToBuild - currentWorkPoints) / offset) * Time.deltaTime;
    }

    public float getCurrentWorkPoints()
    {
        return currentWorkPoints;
    }

    public bool isConstructed()
    {
        return currentWorkPoints == construct.workPointsToBuild;
    }

    public bool isDeconstructed()
    {
        return currentWorkPoints == 0;
    }

    public void resetWorkPointsToMax()
    {
        currentWorkPoints = construct.workPointsToBuild;
    }

    public virtual void updateBaseVisualState()
    {
        construct.updateVisual(this);
        if (construct as RandomSpriteSpriteConstruction != null && status == ConstructionStatus.WORKING)
        {
            sr.sprite = construct.updateVisualWithIndex(this, savedRandomSpriteIndex);
        }
    }
    
    /// <summary>
    /// Moves the building to WORKING and runs every effect of completion. It counts summon
    /// buildings once (a building already WORKING is not counted again), fixes the random sprite,
    /// idles the building unless it is in use, applies active devil effects, handles replace groups
    /// and dig cells, and refreshes shared-pain, perks, tasks and event rewards.
    /// </summary>
    public virtual void setAsBuild()
    {
        if (construct != null && construct.role == BaseConstruction.BuildingRole.SUMMON && status != ConstructionStatus.WORKING)
        {
            GlobalDataContainer.It.constrMgr.limboBuildingsBuilt++;
        }
        
        if (construct != null && construct.constructionID == 132)
        {
            var gpc =GlobalDataContainer.It.featuresFlagsController;
            gpc?.Set(FeatureFlag.InvertInput, false);
        }

        HandleOutlineColorChange(true);

        showProgressBar(false);
        status = ConstructionStatus.WORKING;
        construct.setOnWorkingState(this);
        
        // A saved sprite index wins; otherwise the index of the current sprite in the random list
        // is saved, and it is -1 if the sprite is not in the list.
        var randomSpriteConstruction = construct as RandomSpriteSpriteConstruction;
        if (randomSpriteConstruction != null)
        {
            var spriteIndex = randomSpriteConstruction.RandomVisualSprites.FindIndex(x => x == sr.sprite);
            if (savedRandomSpriteIndex >= 0)
            {
                sr.sprite = construct.updateVisualWithIndex(this, savedRandomSpriteIndex);
            }
            else
            {
                savedRandomSpriteIndex = spriteIndex;    
                sr.sprite = construct.updateVisualWithIndex(this, savedRandomSpriteIndex);
            }
        }

        if (currentState != BuildingGameplayState.WORKING && currentState != BuildingGameplayState.USED_BY)
        {
            changeGameplayState(BuildingGameplayState.IDLE);
        }
        
        OnConstructionEnded(this);
        SimListSkillsVisibilityToggle.OnNeedRefreshSkillsToggle?.Invoke();
        UpdateGameUnlocksByBuilding(timesUpgraded);
        
        GlobalDataContainer.It.charsMgr.UpdateAllDigged(pos);

        var buildingsList = mgr.getConstructionByRole(BaseConstruction.BuildingRole.DEVIL);
        for (int i = 0; i < buildingsList.Count; ++i)
        {
            var devilObject = (DevilObject) buildingsList[i];
            
            if (devilObject.IsEffectActive)
            {
                var effect = buildingsList[i].construct.devilEffect;

                if (effect != null)
                {
                    if (effect.EffectType == DevilEffect.Type.Production)
                    {
                        var efficiencyEffect = (ProductionDevilEffect) effect;
                        var isAffectedByDevil = efficiencyEffect.IsConstructionValid(this, devilObject);

                        // A production devil effect applies only when the effective cycle decrease
                        // is 0, which includes the SharedPain and hydration bonuses, so effects do
                        // not stack.
                        if ( isAffectedByDevil && CycleDecreaseFromDevils == 0f)
                        {
                            efficiencyEffect.ApplyEffect(this);
                        }
                    }else if (effect.EffectType == DevilEffect.Type.Suffering)
                    {
                        var sufferingEffect = (SufferingDevilEffect) effect;
                        var isAffectedByDevil = sufferingEffect.IsConstructionValid(this, devilObject);

                        if (isAffectedByDevil)
                        {
                            sufferingEffect.ApplyEffect(this);
                        }
                    }
                }
            }
        }

        // Replacing constructions remove any other construction at the same position. When
        // something was replaced, map info and manager lists are updated a moment later by the
        // coroutine.
        if (construct.desc.ReplaceConstrGroup > 0)
        {
            bool toDigUpgraded = false;
            
            var constructions = GlobalDataContainer.It.constrMgr.constructions;
            if (constructions != null)
            {
                for (int i = 0; i < constructions.Count; ++i)
                {
                    if (this != constructions[i] && constructions[i].pos.Equals(pos))
                    {
                        toDigUpgraded = true;
                        GlobalDataContainer.It.constrMgr.QueueConstructionForRemove(constructions[i]);
                    }
                }
            }

            if (toDigUpgraded)
            {
                StartCoroutine(WaitAndUpdateAfterUpgradeReplace());
            }
            else if (construct.desc.ReplaceConstrGroup == 2 && !construct.constructionName.Equals("Dirt") )
            {
                var cell = GlobalDataContainer.It.mapInfo.map.GetCellAt((int)pos.x, (int)pos.y);
                if (!cell.digged && cell.locked)
                {
                    GlobalDataContainer.It.MapDigger.dig((int)pos.x, (int)pos.y);
                    var posList = new List<Vector2>();
                    posList.Add(pos);
                    BlockMapElement toRefreshVisibility = GlobalDataContainer.It.map.blockerLayer.logic.GetElement(posList);
                    if (toRefreshVisibility != null)
                    {
                        toRefreshVisibility.RefreshVisibility();
                    }
                }
            }

            if (_ToDigOutline != null)
            {
                Destroy(_ToDigOutline.gameObject);
            }
        }

        GlobalDataContainer.It.constrMgr.UpdateSharedPainOnAll();
        GlobalDataContainer.It.constrMgr.UpdateImGladImNotThatGuyMap();
        if (construct.constructionID == 150)
        {
            GlobalDataContainer.It.constrMgr.UpdateVolcano();
        }
        GlobalDataContainer.It.hellProgressController.CheckTasks();
        if (construct.constructionID == 138 && GlobalDataContainer.It.hellProgressController.RandomEventsSummoningIsueTime > 0)
        {
            GlobalDataContainer.It.hellProgressController.RandomEventsSummoningIsueTime = 0;
            GlobalDataContainer.It.resourcesControl.resourceData.add(ResourceType.ESSENCE, 100);
        }
        if (GlobalDataContainer.It.hellProgressController.RandomEventsWorkForMeConstrID != 0 && GlobalDataContainer.It.hellProgressController.RandomEventsWorkForMeConstrID == construct.constructionID)
        {
            GlobalDataContainer.It.resourcesControl.resourceData.add(ResourceType.COFFEE, Random.Range(10, 30) * 10);
        }
    }

    /// <summary>
    /// Waits 0.1 s so the queued removals run first, then marks the tile as constructed with this
    /// building's ID and adds the building back into the manager's lists.
    /// </summary>
    private IEnumerator WaitAndUpdateAfterUpgradeReplace()
    {
        yield return new WaitForSeconds(0.1f);
        TileDynamicInfo info = GlobalDataContainer.It.mapInfo.map.getTileInfo(this.pos);
        info.cellInfo.constructionInfo.state = ConstructionMapInfo.ConstructState.CONSTRUCTED;
        info.cellInfo.constructionInfo.constructionID = this.construct.constructionID;
        GlobalDataContainer.It.constrMgr.AddToAllLists(this);
    }

    /// <summary>
    /// fromSave suppresses only the construction-started event; the bar, status, layers and outline
    /// colour are set either way.
    /// </summary>
    public virtual void setAsConstructing(bool fromSave = false)
    {
        showProgressBar(true);
        status = ConstructionStatus.CONSTRUCTING;
        construct.setOnConstructionState(this);
        changeGameplayState(BuildingGameplayState.BUILDING);
        HandleOutlineColorChange(false);
        
        if (!fromSave)
        {
            OnConstructionStarted();
        }
    }

    private void HandleOutlineColorChange(bool returnToNormalColor)
    {
        if (RecolorOutline)
        {
            var color = returnToNormalColor
                ? GlobalDataContainer.It.NormalColor
                : GlobalDataContainer.It.OutlineColor;

            if (gameObject != null)
            {
                var rend = gameObject.GetComponentCached<SpriteRenderer>();
                
                if (rend == null)
                {
                    rend = gameObject.GetComponent<SpriteRenderer>();
                }
                
                if (rend != null)
                {
                    rend.color = color;
                }
            }
        }
    }
    
    /// <summary>
    /// Switches to the upgrade construction and restarts from zero work points. During a load the
    /// caller sets the construction state itself, so setAsConstructing is skipped.
    /// </summary>
    public virtual void setAsUpgrading(bool fromSave = false)
    {
        construct = construct.desc.upgradeBuildingOption;
        currentWorkPoints = 0;

        if (!fromSave)
        {
            setAsConstructing();
        }
        
        GlobalDataContainer.It.hellProgressController.CheckTasks();
    }

    /// <summary>
    /// Summon buildings decrement the counter only when they are not already destroying, which
    /// mirrors the single increment in setAsBuild.
    /// </summary>
    public virtual void setAsDestroying(bool fromSave = false)
    {
        if (construct != null && construct.role == BaseConstruction.BuildingRole.SUMMON && status != ConstructionStatus.DESTROYING)
        {
            GlobalDataContainer.It.constrMgr.limboBuildingsBuilt--;
        }

        status = ConstructionStatus.DESTROYING;
        construct.setOnDestroyingState(this);
        changeGameplayState(BuildingGameplayState.DECONSTRUCT);
        deactivatedTextAnimator.setDisabledText(this, false);

        if (!fromSave)
        {
            OnDeconstructionStarted(this);
            SimListSkillsVisibilityToggle.OnNeedRefreshSkillsToggle?.Invoke();
        }
    }

    /// <summary>
    /// Releases the ground blocked in init and clears notifications and text; fromSave suppresses
    /// only the ended event.
    /// </summary>
    public virtual void setAsDestroyed(bool fromSave = false)
    {
        if (!fromSave)
        {
            OnDeconstructionEnded();
        }

        deactivatedTextAnimator.setDisabledText(this, false);
        showProgressBar(false);
        status = ConstructionStatus.DESTROYED;
        GlobalDataContainer.It.NotificationsManager.TryRemoveNotification(NotificationType.NO_RESOURCES, this);

        if (blockedPositions.Count > 0)
        {
            GlobalDataContainer.It.map.blockerLayer.removeBlockElement(blockedPositions);
        }

        construct.setOnDestroyedState(this);
    }

    /// <summary>
    /// The whole slot array is handed to the product management of the current role; disabled
    /// buildings skip production entirely.
    /// </summary>
    public virtual void updateProduction(float delta)
    {
        if (!IsDisabled)
            construct.productManagement.updateConstruction(Slots, construct.role, this);
    }

    protected bool isGamePaused
    {
        get { return GlobalDataContainer.It.timeController.gameSystem.gameState == GameSystem.GameState.PAUSE; }
    }

    /// <summary>
    /// Shows "+value &lt;name&gt;" floating text with the suffering icon, then adds the amount to
    /// the suffering resource.
    /// </summary>
    public void AddSufferingOnStand(int value)
    {
        var resController = GlobalDataContainer.It.resourcesControl;
        var resSprite = resController.resourceData.getSprite(ResourceType.SUFFERING);
        var sufferingName = resController.resourceData.getResourceName(ResourceType.SUFFERING);
        var resText = "+" + (value) + " " + sufferingName;
        addResourceAddText(resText, resSprite);

        resController.addResource(value, ResourceType.SUFFERING);
    }

    /// <summary>
    /// Called once every dig cell is dug. It refreshes pathfinding so the build site is reachable,
    /// creates the build command, and wraps it in a priority-10 build mark group.
    /// </summary>
    private void ToDigReady()
    {
        GlobalDataContainer.It.aStarController.updateAStarMap();
        var toDig = GlobalDataContainer.It.charsMgr.createConstructAt(new Vector2Int((int)_ToDigCmdPos.x, (int)_ToDigCmdPos.y), this.construct, true);
        toDig.subpriority = 100; //Should be done before creating MapMark

        MapMark group = GlobalDataContainer.It.marksController.addNewGroup(_ToDigPos2, CommandType.BUILD);
        group.priority = 10;
        GlobalDataContainer.It.mapTaskPriorityController.addBuildingPriorityTask(group, this.construct);
        group.assignCommand(toDig);

        if (_ToDigOutline != null)
        {
            Destroy(_ToDigOutline.gameObject);
        }
    }

    /// <summary>
    /// Only a building with pending dig cells or named Dirt is refunded and removed; in the first
    /// case its dig marks are erased first. Any other building is left untouched.
    /// </summary>
    public void DestroyAndCancelDig()
    {
        bool proceedWithDestroy = false;
        
        if (_ToDigPos != null && _ToDigPos.Length != 0)
        {
            foreach (var p in _ToDigPos)
            {
                MapMark markIn = GlobalDataContainer.It.marksController.getMarkAt(p.x, p.y);

                if (markIn != null)
                {
                    GlobalDataContainer.It.marksController.tryEraseAt(markIn.index);
                }
            }
            proceedWithDestroy = true;
        }

        if (construct.constructionName.Equals("Dirt"))
        {
            proceedWithDestroy = true;
        }

        if (proceedWithDestroy)
        {
            GlobalDataContainer.It.resourcesControl.addResources(construct.desc, this);
            GlobalDataContainer.It.constrMgr.removeConstruction(this);
        }
    }

    /// <summary>
    /// Draws the outline inside sprite masks at order 2850 and flags every dig cell's mark; each
    /// cell is expected to have a mark.
    /// </summary>
    public void CreateDigOutline(BaseConstruction construct)
    {
        CreateSpecialOutline(construct, SpriteMaskInteraction.VisibleInsideMask, 2850);
        
        if (_ToDigPos != null)
        {
            var marks = GlobalDataContainer.It.marksController;
            foreach (var pos in _ToDigPos)
            {
                var m = marks.getMarkAt(pos.x, pos.y);
                m.subType = 1; // Dig tile
                m.refreshMarkState();
            }
        }
    }

    /// <summary>
    /// The construction must be a SpriteConstruction because its prepare sprite is used. Each call
    /// creates a new child and overwrites _ToDigOutline without destroying an earlier one.
    /// </summary>
    public void CreateSpecialOutline(BaseConstruction construct, SpriteMaskInteraction mask, int order)
    {
        SpriteConstruction spriteConstruct = construct as SpriteConstruction;
        GameObject go = new GameObject("ToDigOutline");
        go.transform.SetParent(this.transform);
        go.transform.localPosition = Vector3.zero;
        _ToDigOutline = go.AddComponent<SpriteRenderer>();
        _ToDigOutline.sprite = spriteConstruct.prepareSprite;
        _ToDigOutline.sortingOrder = order;
        _ToDigOutline.maskInteraction = mask;
        if (RecolorOutline)
        {
            _ToDigOutline.color = GlobalDataContainer.It.OutlineColor;
        }
    }

    public bool OverloadSparkActive
    {
        get => _OverloadSparkActive;
        set
        {
            _OverloadSparkActive = value;
        }
    }

    private bool _OverloadSparkActive = false;
    private GameObject _SparkObj = null;

    /// <summary>
    /// Per-frame step. It counts down CleanTime and grows or shrinks the overload spark. While dig
    /// cells are pending it returns early, so no warnings, building or production run until digging
    /// ends. Otherwise it refreshes warnings, builds itself when no sim is needed, runs production
    /// when working, and ticks each slot.
    /// </summary>
    public virtual void update(float delta)
    {
        if (CleanTime > 0)
        {
            CleanTime -= delta;
        }

        if (_OverloadSparkActive)
        {
            if (_SparkObj != null)
            {
                // Each frame eases the scale toward 0.5 at rate delta*3; the spark is created at
                // scale zero so it grows in.
                _SparkObj.transform.localScale = Vector3.Lerp(_SparkObj.transform.localScale, Vector3.one * 0.5f, delta * 3f);
            }
            else
            {
                var hellwell = GlobalDataContainer.It.hellProgressController;
                _SparkObj = GameObject.Instantiate(hellwell.OverloadSparksConstruction, this.transform);
                hellwell.ActiveOverloads.Add(_SparkObj.GetComponent<Animator>());
                _SparkObj.transform.localPosition = construct.centerPoint;
                _SparkObj.transform.localScale = Vector3.zero;
                _SparkObj.SetActive(true);
            }
        }
        else
        {
            if (_SparkObj != null)
            {
                _SparkObj.transform.localScale = Vector3.Lerp(_SparkObj.transform.localScale, Vector3.zero, delta * 3f);
                // Once the shrinking spark is nearly invisible (x below 0.01) it is deregistered
                // from the active overloads and destroyed.
                if (_SparkObj.transform.localScale.x < 0.01f)
                {
                    GlobalDataContainer.It.hellProgressController.ActiveOverloads.Remove(_SparkObj.GetComponent<Animator>());
                    GameObject.Destroy(_SparkObj);
                    _SparkObj = null;
                }
            }
        }
        
        if (_ToDigPos != null && _ToDigPos.Length != 0)
        {
            bool allDigged = true;
            foreach (var pos in _ToDigPos)
            {
                var cell = GlobalDataContainer.It.mapInfo.map.GetCellAt(pos.x, pos.y);
                if (!cell.digged)
                {
                    allDigged = false;
                }
            }

            // ToDigReady runs only in a frame where every listed cell is dug; clearing _ToDigPos
            // first makes it run once.
            if (allDigged)
            {
                _ToDigPos = null;
                ToDigReady();
            }

            // Creates the outline lazily, while the dig stage is still pending.
            if (_ToDigOutline == null && construct)
            {
                CreateDigOutline(construct);
            }
            return;
        }

        tryWarning();

        _Delta = delta;

        if (status == ConstructionStatus.PREPARE || status == ConstructionStatus.CONSTRUCTING)
        {
            // Buildings that need no sim, except devils, gain delta work points per update.
            // Example: 5 work points to build take about 5 seconds of game time.
            if (!construct.desc.needSimToBuild && !isConstructed() && construct.desc.constructionType != BuildingType.Type.DEVIL)
            {
                updateWorkPoints(delta);

                if (isConstructed())
                {
                    setAsBuild();
                }
            }
        }

        if (status == ConstructionStatus.WORKING)
        {
            updateProduction(delta);
        }

        if (Slots != null)
        {
            for (int i = 0; i < Slots.Length; ++i)
            {
                if (Slots[i] != null)
                    Slots[i].UpdateTest();
            }
        }
    }

    /// <summary>
    /// True only when every cost resource is at least its required value; an empty cost list
    /// returns true.
    /// </summary>
    public bool canUpgrade(ResourcesData rd)
    {
        foreach (var res in construct.desc.upgradeCost.resourceValues)
        {
            var val = rd.getValue(res.type);
            if (val < res.value)
            {
                return false;
            }
        }

        return true;
    }

    public Action OnDeconstructionRequested = () => { };
    
    public void RequestDeconstruction()
    {
        OnDeconstructionRequested();
    }
    
    public Action<ConstructionObject> OnDeconstructionStarted = a => { };
    public Action OnDeconstructionEnded = () => { };

    public Action<bool> OnConstructionBuildRequest = a => { };
    public Action<ConstructionObject> OnConstructionEnded = a => { };

    public Action OnSelected = () => { };
    public void Selected()
    {
        OnSelected();
    }
    
    /// <summary>
    /// Only manufacturing buildings accept the spark. Each Working user's energize modifier is
    /// removed and added again, so it restarts instead of being skipped as already present.
    /// </summary>
    public bool ApplyOverloadSpark()
    {
        if (construct.role == BaseConstruction.BuildingRole.MANUFACTURE)
        {
            OverloadSparkActive = true;
            
            for (int i = construct.maxCharsUsingObject, c = 0; c < i; ++c)
            {
                var slot = getUserAtSlot(c);
                if (slot != null && slot.controller != null && slot.slotState == CharUsingConstruct.State.Working)
                {
                    var initModifier = GlobalDataContainer.It.mainSettings.modifiersData.energize;
                    slot.controller.character.modifiers.removeModifier(initModifier);
                    slot.controller.character.modifiers.addModifier(initModifier);
                }
            }
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// With the SharedPain perk, this building shares pain when another torture building with the
    /// same construction ID and the Fire trait stands less than 10 units away. The result feeds the
    /// +1 in CycleDecreaseFromDevils.
    /// </summary>
    public void UpdateSharedPain()
    {
        bool sharePainActive = false;
        if (GlobalDataContainer.It.hellProgressController.IsPerkActive(HellProgressPerkName.SharedPain))
        {
            var sames = GlobalDataContainer.It.constrMgr.constructions;
            
            for (int i = 0; i < sames.Count; ++i)
            {
                if (sames[i] != this &&
                    sames[i].construct.role == BaseConstruction.BuildingRole.TORTURE &&
                    sames[i].construct.constructionID == this.construct.constructionID &&
                    sames[i].construct.hasTrait("Fire"))
                {
                    if ((sames[i].pos - this.pos).magnitude < 10)
                    {
                        sharePainActive = true;
                        break;
                    }
                }
            }
        }
        SharedPain = sharePainActive;
    }

    public bool SharedPain = false;

    /// <summary>
    /// Chooses the floor sprite from built neighbours one cell to the left and right that use the
    /// same construct. Both neighbours give the centre sprite, a left neighbour only gives the
    /// right sprite, a right neighbour only gives the left sprite, and none gives the single
    /// sprite.
    /// </summary>
    public void UpdateFloorView()
    {
        if (construct.floorSegment.active && isConstructed())
        {
            Sprite correctSprite = construct.floorSegment.singleSprite;
            var left = GlobalDataContainer.It.constrMgr.getConstructionByPos(new Vector2(pos.x - 1, pos.y));
            var right = GlobalDataContainer.It.constrMgr.getConstructionByPos(new Vector2(pos.x + 1, pos.y));

            var isLeftTheSamePrefab = left != null
                                      && left.isConstructed()
                                      && left.construct == this.construct;
            var isRightTheSamePrefab = right != null
                                      && right.isConstructed()
                                      && right.construct == this.construct;

            if (isLeftTheSamePrefab && isRightTheSamePrefab)
            {
                correctSprite = construct.floorSegment.centerSprite;
            } else if (isLeftTheSamePrefab)
            {
                correctSprite = construct.floorSegment.rightSprite;
            } else if (isRightTheSamePrefab)
            {
                correctSprite = construct.floorSegment.leftSprite;
            }

            var renderer = transform.Find(construct.floorSegment.rendererPath).gameObject
                .GetComponentCached<SpriteRenderer>();
            if (renderer != null)
            {
                renderer.sprite = correctSprite;
            }
        }
    }

    public string GetNotificationDisplayName()
    {
        return construct.desc.buildingName.textLocalized.getText();
    }

    public Vector2 GetNotificationPosition()
    {
        return pos;
    }

    /// <summary>
    /// No transform is followed; notifications use the fixed pos from GetNotificationPosition.
    /// </summary>
    public Transform GetFollowTransform()
    {
        return null;
    }

    /// <summary>
    /// One of the ten character positions in a building, with its user, timing and state.
    /// </summary>
    public class CharUsingConstruct
    {
        private State _slotState;
        public int index;
        public ConstructionObject construction;
        public CharacterStateController controller;
        public float usingTime;
        public bool useOver;
        public bool outOfBuilding;
        public int cyclesCount;

        public enum State
        {
            Empty = 0,
            WaitingForFreeCharacter = 1,
            WaitingForComingCharacter = 2,
            Working = 3,
            Break = 4,
            WaitingForResources = 5
        }

        /// <summary>
        /// Every write notifies the owning building, even when the value is unchanged. Writing
        /// Working also starts construction use on the character, so controller must be set before
        /// that value is assigned.
        /// </summary>
        public State slotState
        {
            get
            {
                return _slotState;
            }
            set
            {
                _slotState = value;
                construction?.SlotStateChangedHandler(index);

                if (_slotState == State.Working)
                {
                    controller.character.StartUsingConstruction(construction);
                }
            }
        }

        public CharUsingConstruct(ConstructionObject construction, int index)
        {
            this.construction = construction;
            this.index = index;
            slotState = State.Empty;
        }

        /// <summary>
        /// Loads state and character without the setter, so no building recount or character start
        /// runs.
        /// </summary>
        public void SetStateFromSave(State state, CharacterStateController character)
        {
            _slotState = state;
            controller = character;
        }

        public void setAsUseOver()
        {
            controller.character.BuildingUseOver();
            useOver = true;
        }

        /// <summary>
        /// Called each frame by the building's update. A slot waiting for resources retries use
        /// when production reports only missing workers. A coming character with no path is sent on
        /// Break with a return target for torture and manufacture buildings, or released for other
        /// roles; its commands are then cancelled.
        /// </summary>
        public void UpdateTest()
        {
            if (slotState == State.WaitingForResources && controller != null
                && construction.productionState == BuildingProductionState.NO_WORKERS)
            {
                GlobalDataContainer.It.charsMgr.useConstruction(construction, controller.character, index);
            }

            if (slotState == State.WaitingForComingCharacter && controller != null
                && controller.tryFindPath(controller.CurrentMapPosition, construction.pos) == null)
            {
                if (construction.construct.role == BaseConstruction.BuildingRole.TORTURE
                    || construction.construct.role == BaseConstruction.BuildingRole.MANUFACTURE)
                {
                    controller.currentReturnToConstruction = construction;
                    slotState = State.Break;
                }
                else
                {
                    slotState = State.Empty;

                    if (controller.currentReturnToConstruction == construction)
                    {
                        controller.currentReturnToConstruction = null;
                    }
                }

                controller.cancelAllCommands();
            }
        }

        /// <summary>
        /// Releases the slot according to its state. Active slots are emptied, their character is
        /// detached and user-kick perks are checked. An Empty slot is reserved as
        /// WaitingForFreeCharacter only when orAssign is true, and a reserved slot goes back to
        /// Empty.
        /// </summary>
        public void ReleaseSlot(bool orAssign)
        {
            switch (slotState)
            {
                case State.Break:
                    controller.currentReturnToConstruction = null;
                    slotState = State.Empty;
                    break;
                case State.WaitingForComingCharacter:
                case State.Working:
                case State.WaitingForResources:
                    slotState = State.Empty;

                    if (controller.currentReturnToConstruction == construction)
                    {
                        controller.currentReturnToConstruction = null;
                    }

                    controller.cancelAllCommands();

                    if (controller.CurrentConstruction != null)
                    {
                        construction.construct.productManagement.userKicker.CheckPerks(this, construction);
                        controller.stopUsingConstruction();
                        controller.changeControllerState(controller.brainState);
                        controller.setCollider();
                    }
                    break;
                case State.Empty:
                    if (orAssign)
                    {
                        slotState = State.WaitingForFreeCharacter;
                    }
                    break;
                case State.WaitingForFreeCharacter:
                    slotState = State.Empty;
                    break;
            }
        }
    }
}
