/*
 * Owns the player's artifacts: the inventory list, the single active artifact, and the global
 * multipliers that effects write and other systems read. Load restores this state from a save and
 * Save builds one back. init, which runs once per map with a scenario, spawns map artifact objects
 * that were neither taken nor removed before. Picking up a map artifact adds it to the inventory
 * when artifacts are unlocked; otherwise its ID is queued for UnlockArtifacts. UseArtifact starts
 * an effect, and onUpdate drains its time until the effect ends.
 */
using Opencoding.CommandHandlerSystem;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ArtifactsController : BaseObject
{
    [SerializeField] private RawImage _VisualEffect;
    [SerializeField] private AllArtifactsDataSO _DataSO;

    public List<Artifact> Artifacts { get; private set; }
    public Artifact ActiveArtifact { get; private set; }

    /// <summary>
    /// IDs of map artifacts picked up while artifacts were locked. UnlockArtifacts takes them and
    /// then clears the list.
    /// </summary>
    private List<int> _MapArtifactsWaitingID;
    /// <summary>
    /// IDs already taken from the map. init does not spawn these, and TakeMapArtifact refuses them
    /// a second time.
    /// </summary>
    private List<int> _MapArtifactsTakenID;

    /// <summary>
    /// Map objects spawned by init, searched by GetMapArtifact and emptied by
    /// DestroyAllMapArtifacts.
    /// </summary>
    private List<MapArtifact> _MapArtifactsSpawned;

    /// <summary>
    /// The running tint fade. Each new fade stops the previous one, so only one coroutine writes
    /// the material colour.
    /// </summary>
    private Coroutine _VisualEffectCoroutine;

    /// <summary>
    /// Set by Load so that a later init keeps the loaded multipliers instead of resetting them to
    /// their defaults.
    /// </summary>
    private bool _MultipliersLoaded;

    /// <summary>
    /// These default to 1 for multipliers and false for flags. The shown effects set them in
    /// StartEffect and reset them in EndEffect.
    /// </summary>
    [HideInInspector] public float DigSpeedMultiplier;
    [HideInInspector] public float DigResourcesMultiplier;
    [HideInInspector] public float SufferingFromTorturesMultiplier;
    [HideInInspector] public float NeedsFromTorturesMultiplier;
    [HideInInspector] public bool ChangeTimeActive;
    [HideInInspector] public float ChangeTimeTime;
    [HideInInspector] public float ChangeTimeTorturesSpeedMultiplier;
    [HideInInspector] public float ChangeTimeMoveSpeedMultiplier;
    [HideInInspector] public bool DisableChangeTimeByPlayer;
    [HideInInspector] public bool SiberianUshankaActive;
    [HideInInspector] public float LimboBuyCostMultiplier;
    [HideInInspector] public bool FatManActive;
    [HideInInspector] public float ProductionsBuildingsMultiplier;
    [HideInInspector] public bool WreckingBallActive;
    [HideInInspector] public float DagonAllModifiersDropSpeedMul;


    public AllArtifactsDataSO DataSO => _DataSO;


    /// <summary>
    /// Ground layers are redrawn after map artifacts are placed. The two ground types are passed to
    /// each MapArtifact when a new game applies its map data.
    /// </summary>
    public BaseMapLayer _LayerGround1;
    public BaseMapLayer _LayerGround2;
    public GroundType _LayerGroundEmpty;
    public GroundType _LayerGroundSoil;

    // этот метод будет срабатывать при старте карты 
    // в методе мы будем передвигать на основе данных о расположении артефактов на карте 
    // сами артефакты как офбджекты 
    public override void init()
    {
        // Without a current scenario nothing is set up and inited stays false, so a later call can
        // still initialise.
        if (GlobalDataContainer.It.scenarioController.currentScenario == null)
        {
            return;
        }

        if (inited)
        {
            return;
        }
        
        base.init(); 

        // Marks the controller initialised even if base.init did not, so repeated calls return
        // early above.
        if (!inited)
        {
            inited = true;
        }
        
        // Registers this instance's [CommandHandler] methods; OnDestroy unregisters them.
        CommandHandlers.RegisterCommandHandlers(this);
        
        var mapArtifacts = GlobalDataContainer.It.scenarioController.currentScenario.mapArtifacts;

        _MapArtifactsSpawned = new List<MapArtifact>();

        if (mapArtifacts != null)
        {
            for(int i = 0; i < mapArtifacts.Count; i++)
            {
                if (mapArtifacts[i] == null) continue;
                if (mapArtifacts[i].prefab == null) continue;

                // A spawn point is skipped when its artifact ID was taken earlier or removed by
                // DestroyAllMapArtifacts. Both lists are restored from the save by Load.
                bool isSpawnedEarlier = false;
                if (_MapArtifactsTakenID != null)
                {
                    for (int j = 0; j < _MapArtifactsTakenID.Count; j++)
                    {
                        if (_MapArtifactsTakenID[j] == mapArtifacts[i].prefab.Data.ID)
                        {
                            isSpawnedEarlier = true;
                        }
                    }
                }

                for (int j = 0; j < _RemovedArtifactsIDs.Count; j++)
                {
                    if (_RemovedArtifactsIDs[j] == mapArtifacts[i].prefab.Data.ID)
                    {
                        isSpawnedEarlier = true;
                    }
                }

                if (isSpawnedEarlier) continue;
                
                var mapArtifact = Instantiate(mapArtifacts[i].prefab);
                // Position is copied from the scenario entry, with z left at 0.
                mapArtifact.transform.position = new Vector3(mapArtifacts[i].position.x, mapArtifacts[i].position.y);

                var mapArtifactController = mapArtifact.GetComponent<MapArtifact>();
                mapArtifactController.Pos = mapArtifacts[i].position;

                // Map data is applied only for a new game. In a loaded game, only ApplyAfterLoad
                // runs.
                if (!GlobalDataContainer.It.mainSettings.loadedGame)
                {
                    mapArtifactController.ApplyMapData(_LayerGroundEmpty, _LayerGroundSoil);
                }
                mapArtifactController.ApplyAfterLoad();

                _MapArtifactsSpawned.Add(mapArtifactController);
            }

            // Both ground layers are redrawn once after all spawns, not once per artifact.
            _LayerGround1.updateTilemap();
            _LayerGround2.updateTilemap();
        }

        // These four values are not written by Save, so every init resets them.
        SiberianUshankaActive = false;
        LimboBuyCostMultiplier = 1;
        FatManActive = false;
        ProductionsBuildingsMultiplier = 1;
        // Values read by Load from the save are kept.
        if (!_MultipliersLoaded)
        {
            DigResourcesMultiplier = 1;
            DigSpeedMultiplier = 1;
            SufferingFromTorturesMultiplier = 1;
            NeedsFromTorturesMultiplier = 1;
            ChangeTimeActive = false;
            ChangeTimeTime = 0;
            ChangeTimeTorturesSpeedMultiplier = 1;
            ChangeTimeMoveSpeedMultiplier = 1;
            WreckingBallActive = false;
            DagonAllModifiersDropSpeedMul = 1;
        }
    }

    void OnDestroy()
    {
        CommandHandlers.UnregisterCommandHandlers(this);
    }

    public bool Unlocked { get; private set; }

    /// <summary>
    /// Rebuilds the inventory from a save. Each stored Artifact gets its ArtifactData looked up
    /// again by DataID, since Data is not serialized. Its IsNew flag is read from NewArtifacts at
    /// the same index. The artifact whose DataID equals ActiveArtifactID becomes active again, but
    /// only its visual effect is restarted, not StartEffect. Its multipliers come from the saved
    /// values below.
    /// </summary>
    public void Load(ArtifactsData save)
    {
        Unlocked = save.Unlocked;
        Artifacts = new List<Artifact>();
        _MapArtifactsTakenID = new List<int>(save.MapArtifactsTaken);
        _MapArtifactsWaitingID = new List<int>(save.MapArtifactsWaiting);
        _RemovedArtifactsIDs = new List<int>(save.RemovedArtifacts);
        int i = 0;
        foreach (Artifact artifact in save.Artifacts)
        {
            // GetData returns null for an ID missing from the collection. onUpdate and the time
            // getters skip an active artifact whose Data is null.
            artifact.Data = GetData(artifact.DataID);
            artifact.IsNew = save.NewArtifacts != null && save.NewArtifacts[i];
            Artifacts.Add(artifact);
            if (save.ActiveArtifactID == artifact.DataID)
            {
                this.ActiveArtifact = artifact;
                ActiveArtifact.Data?.Effect?.StartVisualEffect(ActiveArtifact);
            }
            i++;
        }

        DigResourcesMultiplier = save.DigResourcesMultiplier;
        DigSpeedMultiplier = save.DigSpeedMultiplier;
        SufferingFromTorturesMultiplier = save.SufferingFromTorturesMultiplier;
        NeedsFromTorturesMultiplier = save.NeedsFromTorturesMultiplier;
        ChangeTimeActive = save.ChangeTimeActive;
        ChangeTimeTime = save.ChangeTimeTime;
        ChangeTimeTorturesSpeedMultiplier = save.ChangeTimeTorturesSpeedMultiplier;
        ChangeTimeMoveSpeedMultiplier = save.ChangeTimeMoveSpeedMultiplier;
        WreckingBallActive = save.WreckingBallActive;
        DagonAllModifiersDropSpeedMul = save.DagonAllModifiersDropSpeedMul;
        _MultipliersLoaded = true;
    }

    /// <summary>
    /// Builds the save record. IsNew flags go into a parallel bool array, e.g. 3 artifacts give 3
    /// entries, while an empty inventory gives one false entry. ActiveArtifactID is -1 when nothing
    /// is active, a value Load compares against each DataID.
    /// </summary>
    public ArtifactsData Save()
    {
        if (Artifacts == null)
        {
            Artifacts = new List<Artifact>();
        }
        bool[] isnew = new bool[Artifacts == null || Artifacts.Count == 0 ? 1 : Artifacts.Count];
        for (int i = 0; i < Artifacts.Count; i++)
        {
            isnew[i] = Artifacts[i].IsNew;
        }
        var artifacts = this.Artifacts.ToArray();
        return new ArtifactsData()
        {
            Unlocked = Unlocked,
            Artifacts = artifacts,
            ActiveArtifactID = this.ActiveArtifact == null ? -1 : this.ActiveArtifact.DataID,
            MapArtifactsTaken = _MapArtifactsTakenID == null ? new int[0] : _MapArtifactsTakenID.ToArray(),
            MapArtifactsWaiting = _MapArtifactsWaitingID == null ? new int[0] : _MapArtifactsWaitingID.ToArray(),
            RemovedArtifacts = _RemovedArtifactsIDs.ToArray(),
            NewArtifacts = isnew,
            DigResourcesMultiplier = DigResourcesMultiplier,
            DigSpeedMultiplier   = DigSpeedMultiplier,
            SufferingFromTorturesMultiplier  = SufferingFromTorturesMultiplier,
            NeedsFromTorturesMultiplier = NeedsFromTorturesMultiplier,
            ChangeTimeActive = ChangeTimeActive,
            ChangeTimeTime = ChangeTimeTime,
            ChangeTimeTorturesSpeedMultiplier = ChangeTimeTorturesSpeedMultiplier,
            ChangeTimeMoveSpeedMultiplier = ChangeTimeMoveSpeedMultiplier,
            WreckingBallActive = WreckingBallActive,
            DagonAllModifiersDropSpeedMul = DagonAllModifiersDropSpeedMul
        };
    }

    /// <summary>
    /// IDs of map artifacts cleared by DestroyAllMapArtifacts. They are saved and restored so that
    /// init does not spawn them again.
    /// </summary>
    private List<int> _RemovedArtifactsIDs = new List<int>();

    /// <summary>
    /// While the game is unpaused, this drains the active artifact's RemainingTime by the frame
    /// delta until it reaches MinTime, the floor set by UseArtifact. At that point the artifact
    /// either gets full durability back, or is clamped to MinTime and dropped from the inventory
    /// when that floor truncates to 0. Then its effect ends. Example: 600 s left, used for 200,
    /// gives MinTime 400, so after 200 unpaused seconds the effect ends with 400 left.
    /// </summary>
    public override void onUpdate(float delta)
    {
        if (!GlobalDataContainer.It.timeController.isPaused && ActiveArtifact != null && ActiveArtifact.Data != null)
        {
            ActiveArtifact.Data.Effect?.UpdateEffect(ActiveArtifact, delta);
            ActiveArtifact.RemainingTime -= delta;
            if(ActiveArtifact.RemainingTime <= ActiveArtifact.MinTime)
            {
                if(ActiveArtifact.Data.RestoreDurabilityAfterUse)
                {
                    ActiveArtifact.RemainingTime = ActiveArtifact.Data.Durability;
                }
                else
                {
                    ActiveArtifact.RemainingTime = ActiveArtifact.MinTime;
                    // The truncation means a floor of 0.9 s also counts as used up.
                    if((int)ActiveArtifact.RemainingTime == 0)
                    {
                        Artifacts.Remove(ActiveArtifact);
                    }
                }
                // EndEffect runs before ActiveArtifact is cleared, so the effect still receives
                // the artifact.
                ActiveArtifact.Data.Effect?.EndEffect(ActiveArtifact);
                ActiveArtifact = null;
            }
        }
    }

    public void MarkAllArtifactsAsOld()
    {
        if (Artifacts != null)
        {
            for (int i = 0; i < Artifacts.Count; i++)
            {
                Artifacts[i].IsNew = false;
            }
        }
    }

    /// <summary>
    /// Seconds left in the current use, that is, until RemainingTime falls to MinTime; 0 when
    /// nothing is active.
    /// </summary>
    public float GetActiveArtifactRemainingActiveTime()
    {
        if (ActiveArtifact != null && ActiveArtifact.Data != null)
            return ActiveArtifact.RemainingTime - ActiveArtifact.MinTime;
        return 0;
    }

    /// <summary>
    /// The same span rounded to minutes, e.g. 600 - 400 = 200 s gives 3.
    /// </summary>
    public int GetActiveArtifactRemainingActiveTimeInMunutes()
    {
        if (ActiveArtifact != null && ActiveArtifact.Data != null)
            return Mathf.RoundToInt((ActiveArtifact.RemainingTime - ActiveArtifact.MinTime) / 60f);
        return 0;
    }

    /// <summary>
    /// Destroys every spawned map artifact object and records its ID as removed so it is not
    /// spawned after a reload. The inventory is not touched.
    /// </summary>
    public void DestroyAllMapArtifacts()
    {
        if (_MapArtifactsSpawned != null)
        {
            for (int i = 0; i < _MapArtifactsSpawned.Count; i++)
            {
                _RemovedArtifactsIDs.Add(_MapArtifactsSpawned[i].Data.ID);
                _MapArtifactsSpawned[i].DestroyAfterTake();
            }
            _MapArtifactsSpawned.Clear();
        }
    }

    /// <summary>
    /// Linear search of the inventory by DataID; returns false when the inventory list was never
    /// created.
    /// </summary>
    public bool HasArtifact(int id)
    {
        if (Artifacts != null)
        {
            for (int i = 0; i < Artifacts.Count; i++)
            {
                if (Artifacts[i].DataID.Equals(id))
                {
                    return true;
                }
            }
        }
        return false;
    }

    #region COMMANDS
    /// <summary>
    /// Unlocked is set first, so TakeMapArtifact adds the queued artifacts instead of queueing them
    /// again. A queued ID whose object is no longer spawned is skipped, and the queue is cleared
    /// either way.
    /// </summary>
    [CommandHandler]
    public void UnlockArtifacts()
    {
        Unlocked = true;
        if (_MapArtifactsWaitingID != null)
        {
            for (int i = 0; i < _MapArtifactsWaitingID.Count; i++)
            {
                int id = _MapArtifactsWaitingID[i];
                var waitingartifact = GetMapArtifact(id);
                if (waitingartifact != null)
                    TakeMapArtifact(waitingartifact);
            }
            _MapArtifactsWaitingID.Clear();
        }
    }

    public void LockArtifacts()
    {
        Unlocked = false;
    }

    /// <summary>
    /// Finds a spawned map object by its data ID, or returns null.
    /// </summary>
    private MapArtifact GetMapArtifact(int id)
    {
        if (_MapArtifactsSpawned != null)
        {
            for (int i = 0; i < _MapArtifactsSpawned.Count; i++)
            {
                if (_MapArtifactsSpawned[i].Data.ID == id)
                {
                    return _MapArtifactsSpawned[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Appends a new entry with full durability, marked as new, and raises an ARTIFACT_ADDED
    /// notification. No duplicate check is made, so the same ID can be held more than once.
    /// </summary>
    [CommandHandler]
    public void AddArtifact(int id)
    {
        Debug.Log("Getting artifact ID: " + id);
        var data = GetData(id);

        var artifact = new Artifact(data);
        artifact.IsNew = true;

        if(Artifacts == null)
        {
            Artifacts = new List<Artifact>();
        }
        
        Artifacts.Add(artifact);
        HandleNewArtifactNotification(data);
    }
    
    private void HandleNewArtifactNotification(ArtifactData data)
    {
        ArtifactAddedParams addedParams = new ArtifactAddedParams();
        addedParams.ArtifactData = data;
        
        GlobalDataContainer.It.NotificationsManager.AddNotification(NotificationType.ARTIFACT_ADDED, data, addedParams);
    }

    /// <summary>
    /// Ends the effect first if this ID is the active one, then removes only the first inventory
    /// entry with that ID.
    /// </summary>
    public void RemoveArtifact(int id)
    {
        if (ActiveArtifact != null && ActiveArtifact.DataID == id)
        {
            ActiveArtifact.Data.Effect?.EndEffect(ActiveArtifact);
            ActiveArtifact = null;
        }

        for (int i = 0; i < Artifacts.Count; i++)
        {
            if (Artifacts[i] != null && Artifacts[i].DataID == id)
            {
                Artifacts.RemoveAt(i);
                return;
            }
        }
    }

    /// <summary>
    /// Remove then add, so the replacement goes to the end of the list and is marked new.
    /// </summary>
    public void ReplaceArtifact(int from, int to)
    {
        RemoveArtifact(from);
        AddArtifact(to);
    }

    /// <summary>
    /// When unlocked, each map artifact ID is taken once: it is added to the inventory, its pickup
    /// hook runs, the object is destroyed, and the ID is recorded as taken. When locked, the object
    /// stays and its ID is queued once for UnlockArtifacts.
    /// </summary>
    public void TakeMapArtifact(MapArtifact mapArtifact)
    {
        if (Unlocked)
        {
            if (_MapArtifactsTakenID != null && _MapArtifactsTakenID.Contains(mapArtifact.Data.ID)) return;

            AddArtifact(mapArtifact.Data.ID);
            // AddArtifact appends, so the last element is the entry just created.
            mapArtifact.Data.Effect?.TakeArtifactEffect(Artifacts[Artifacts.Count - 1]);
            mapArtifact.DestroyAfterTake();
            if (_MapArtifactsTakenID == null)
            {
                _MapArtifactsTakenID = new List<int>();
            }
            _MapArtifactsTakenID.Add(mapArtifact.Data.ID);
        }
        else
        {
            if (_MapArtifactsWaitingID == null)
            {
                _MapArtifactsWaitingID = new List<int>();
            }
            if (!_MapArtifactsWaitingID.Contains(mapArtifact.Data.ID))
                _MapArtifactsWaitingID.Add(mapArtifact.Data.ID);
        }
    }
    #endregion


    /// <summary>
    /// Linear lookup in the collection asset by ID; returns null when absent.
    /// </summary>
    public ArtifactData GetData(int id)
    {
        var allArtifacts = _DataSO.GetArtifacts();
        for (int i = 0; i < allArtifacts.Length; i++)
        {
            if(allArtifacts[i].ID == id)
            {
                return allArtifacts[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Sets MinTime so that this use lasts time seconds of the remaining durability, e.g. 600 left
    /// and time 200 give MinTime 400. It then makes the artifact active and starts its effect.
    /// </summary>
    public void UseArtifact(Artifact artifact, int time)
    {
        artifact.MinTime = artifact.RemainingTime - time;
        this.ActiveArtifact = artifact;        
        ActiveArtifact.Data.Effect?.StartEffect(ActiveArtifact);
    }

    /// <summary>
    /// Only one artifact can be active at a time, and the DisableUseArtifacts feature flag blocks
    /// all use.
    /// </summary>
    public bool CanUseArtifact(Artifact artifact)
    {
        return this.ActiveArtifact == null && !GlobalDataContainer.It.featuresFlagsController.Get(FeatureFlag.DisableUseArtifacts);
    }

    /// <summary>
    /// Applies the shader's _MultX and _MultY at once, then fades the tint in, replacing any fade
    /// in progress.
    /// </summary>
    public void RunVisualEffect(float multiplierX, float multiplierY, Color color)
    {
        _VisualEffect.material.SetFloat("_MultX", multiplierX);
        _VisualEffect.material.SetFloat("_MultY", multiplierY);
        if (_VisualEffectCoroutine != null)
        {
            StopCoroutine(_VisualEffectCoroutine);
        }
        _VisualEffectCoroutine = StartCoroutine(RunVisualEffectUpdate(color));
    }

    /// <summary>
    /// Eases from the current material colour to the target with SmoothStep over 0.45 s, then sets
    /// the exact target colour after the loop.
    /// </summary>
    private IEnumerator RunVisualEffectUpdate(Color color)
    {
        _VisualEffect.enabled = true;
        Color startColor = _VisualEffect.material.color;
        float t = 0;
        float maxt = 0.45f;
        while(t < maxt)
        {
            t += Time.deltaTime;
            float v = Mathf.SmoothStep(0, 1, t / maxt);
            _VisualEffect.material.color = Color.Lerp(startColor, color, v);
            yield return null;
        }
        _VisualEffect.material.color = color;
    }

    public void StopVisualEffect()
    {
        if (_VisualEffectCoroutine != null)
        {
            StopCoroutine(_VisualEffectCoroutine);
        }
        _VisualEffectCoroutine = StartCoroutine(StopVisualEffectUpdate());
    }

    /// <summary>
    /// Fades only the alpha to 0 while keeping the RGB, then disables the image.
    /// </summary>
    private IEnumerator StopVisualEffectUpdate()
    {
        Color startColor = _VisualEffect.material.color;
        Color finalColor = new Color(startColor.r, startColor.g, startColor.b, 0f);
        float t = 0;
        float maxt = 0.45f;
        while (t < maxt)
        {
            t += Time.deltaTime;
            float v = Mathf.SmoothStep(0, 1, t / maxt);
            _VisualEffect.material.color = Color.Lerp(startColor, finalColor, v);
            yield return null;
        }
        _VisualEffect.material.color = finalColor;
        _VisualEffect.enabled = false;
    }

    /// <summary>
    /// Every collection entry for which HasArtifact is false, in collection order.
    /// </summary>
    public List<ArtifactData> GetNotOwnedArtifacts()
    {
        List<ArtifactData> result = new List<ArtifactData>();
        var allArtifacts = _DataSO.GetArtifacts();
        for (int i = 0; i < allArtifacts.Length; i++)
        {
            if(!HasArtifact(allArtifacts[i].ID))
            {
                result.Add(allArtifacts[i]);
            }
        }
        return result;
    }
}
