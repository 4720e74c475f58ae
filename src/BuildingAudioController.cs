/*
 * Turns a ConstructionObject's gameplay events into building sounds played on numbered audio
 * sources inherited from ObjectAudioController. SetBuilding stores the building and subscribes the
 * private handlers. Most handlers fade out one source id and then start an AudioSet status on it.
 * Source 0 carries build, deconstruction, idle and occupancy sounds, source 1 the selection sound,
 * and sources 2 and 4 two parallel loop layers that start or end as the user count rises or falls.
 * Changes in tortured users are not played here: they update the shared MusicPlayer's count, and
 * that player switches the music.
 */
using UnityEngine;

public class BuildingAudioController : ObjectAudioController
{
    /// <summary>
    /// Set only by SetBuilding; handlers that read its role or current state rely on SetBuilding
    /// having run.
    /// </summary>
    ConstructionObject _constructionObject;

    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// This method and the two snowman methods below fade out source 0 before starting their series
    /// there, so they replace any build or idle sound on that source.
    /// </summary>
    public void WalkOnTheFloorSound()
    {
        stopSourceWithFade(0);
        playSeriesType(0, AudioSet.audioStatus.FLOOR_WALK);
    }

    public void SnowmanLaugh()
    {
        stopSourceWithFade(0);
        playSeriesType(0, AudioSet.audioStatus.SNOWMAN_LAUGH);
    }

    public void SnowmanThrow()
    {
        stopSourceWithFade(0);
        playSeriesType(0, AudioSet.audioStatus.SNOWMAN_THROW);
    }

    /// <summary>
    /// Handlers are added with += and nothing here removes them, so calling this twice on the same
    /// building makes every event run its handler twice.
    /// </summary>
    public void SetBuilding(ConstructionObject co)
    {
        _constructionObject = co;
        _constructionObject.OnProductionStateChanged += OnProductionStateChanged;
        _constructionObject.OnCharsUsingConstructionCountChanged += OnCharsUsingConstructionCountChanged;
        _constructionObject.OnCharsUsingConstructionCountIncreased += OnCharsUsingConstructionCountIncreased;
        _constructionObject.OnCharsUsingConstructionCountDecreased += OnCharsUsingConstructionCountDecreased;
        _constructionObject.OnConstructionStarted += OnConstructionStarted;
        _constructionObject.OnConstructionEnded += OnConstructionEnded;
        _constructionObject.OnConstructionBuildRequest += OnConstructionBuildRequest;
        _constructionObject.OnDeconstructionRequested += OnDeconstructionRequested;
        _constructionObject.OnDeconstructionStarted += OnDeconstructionStarted;
        _constructionObject.OnDeconstructionEnded += OnDeconstructionEnded;
        _constructionObject.OnSelected += OnSelected;
        _constructionObject.OnTorturedUsersChanged += OnTorturedUsersChanged;
    }

    /// <summary>
    /// A null set falls back to the global buildingDefaultSet, so later lookups such as
    /// getClipByUsersCount still have a set to read.
    /// </summary>
    public override void SetAudioSet(AudioSet set)
    {
        if (set != null)
        {
            audioSet = set;
            return;
        }

        audioSet = GlobalDataContainer.It.audioSettings.buildingDefaultSet;
    }

    /// <summary>
    /// Creates a new source on every call instead of reusing a numbered id, so overlapping calls
    /// layer their sounds; the series is picked from audioSet by user count.
    /// </summary>
    public override void playSeriesByUsers(int users, float totalSoundTime = -1)
    {
        CustomAudioSource source = CreateAudioSource();
        AudioSeries serie = audioSet.getClipByUsersCount(users);
        source.PlaySeries(serie, totalSoundTime);
    }

    /// <summary>
    /// For a BuildingAudioSet the lookup returns null when no buildingLoopVO is assigned.
    /// </summary>
    public void playSimVOWithFade(int audioSourceId, int level, int sex, int version, float totalSoundTime)
    {
        AudioSeries serie = audioSet.getSimAudioSeriesVersion(level, sex, version);
        playSeriesTypeWithFade(audioSourceId, serie, totalSoundTime);
    }

    /// <summary>
    /// The audioSet parameter hides the field, so this overload reads only the passed set. Its
    /// default duration of 0 and the other overload's -1 both mean no time limit, because
    /// CustomAudioSource counts down only a positive totalSoundTime.
    /// </summary>
    public override void playSeriesByUsers(AudioSet audioSet, int users, float totalSoundTime = 0)
    {
        CustomAudioSource source = CreateAudioSource();
        AudioSeries serie = audioSet.getClipByUsersCount(users);
        source.PlaySeries(serie, totalSoundTime);
    }

    /// <summary>
    /// Always returns null, so a caller has no coroutine to wait on.
    /// </summary>
    public override Coroutine playSeriesByUsersWithFade(int audioSourceId, int users, float totalSoundTime = 0)
    {
        AudioSeries serie = audioSet.getClipByUsersCount(users);
        playSeriesTypeWithFade(audioSourceId, serie, totalSoundTime);
        return null;
    }

    /// <summary>
    /// Each branch fires only on entering a state, because the old state must differ: IN_CYCLE
    /// followed by IN_CYCLE does nothing. Entering either no-resources state fades source 0, and
    /// entering IN_CYCLE starts the idle series only for PRODUCTION buildings.
    /// </summary>
    private void OnProductionStateChanged(ConstructionObject.BuildingProductionState oldProductionState, ConstructionObject.BuildingProductionState newProductionState)
    {
        if (oldProductionState != ConstructionObject.BuildingProductionState.NO_RESOURCES && newProductionState == ConstructionObject.BuildingProductionState.NO_RESOURCES)
        {
            stopSourceWithFade(0);
        }
        
        if (oldProductionState != ConstructionObject.BuildingProductionState.NO_WORKERS_AND_RESOURCES && newProductionState == ConstructionObject.BuildingProductionState.NO_WORKERS_AND_RESOURCES)
        {
            stopSourceWithFade(0);
        }
        else if (oldProductionState != ConstructionObject.BuildingProductionState.IN_CYCLE && newProductionState == ConstructionObject.BuildingProductionState.IN_CYCLE)
        {
            if (_constructionObject.construct.role == BaseConstruction.BuildingRole.PRODUCTION)
            {
                playSeriesTypeWithFade(0, AudioSet.audioStatus.ON_IDLE);
            }
        }
    }

    void OnCharsUsingConstructionCountChanged(int newCount)
    {
        stopSourceWithFade(0);
        // The -1 duration means the occupancy series is not cut off by time.
        playSeriesByUsersWithFade(0, newCount, -1f);
    }

    /// <summary>
    /// A rise in user count restarts both loop layers. The decrease handler below swaps the same
    /// two sources to their end series.
    /// </summary>
    private void OnCharsUsingConstructionCountIncreased()
    {
        stopSourceWithFade(2);
        playSeriesTypeWithFade(2, AudioSet.audioStatus.ON_LOOP);
        
        stopSourceWithFade(4);
        playSeriesTypeWithFade(4, AudioSet.audioStatus.ON_LOOP2);
    }

    private void OnCharsUsingConstructionCountDecreased()
    {
        stopSourceWithFade(2);
        playSeriesTypeWithFade(2, AudioSet.audioStatus.ON_LOOP_END);
        
        stopSourceWithFade(4);
        playSeriesTypeWithFade(4, AudioSet.audioStatus.ON_LOOP2_END);
    }

    private void OnConstructionStarted()
    {
        stopSourceWithFade(0);
        playSeriesType(0, AudioSet.audioStatus.ON_BUILD);
    }

    private void OnConstructionEnded(ConstructionObject obj)
    {
        // After construction, source 0 stays silent unless the building is now IDLE.
        stopSourceWithFade(0);
        
        if (_constructionObject.currentState == ConstructionObject.BuildingGameplayState.IDLE)
        {
            playSeriesTypeWithFade(0, AudioSet.audioStatus.ON_IDLE);
        }
    }

    /// <summary>
    /// Only requests coming from gameplay make a sound. The hard stop, rather than a fade, lets the
    /// request sound start at once.
    /// </summary>
    private void OnConstructionBuildRequest(bool fromGameplay)
    {
        if (fromGameplay)
        {
            stopAudioSource(0);
            playSeriesType(0, AudioSet.audioStatus.ON_BUILD_REQUEST);
        }
    }

    private void OnDeconstructionRequested()
    {        
        // Unlike the other handlers, this one does not stop source 0 first.
        playSeriesType(0, AudioSet.audioStatus.ON_DECONSTRUCTION_REQUEST);
    }

    private void OnDeconstructionStarted(ConstructionObject constructionObject)
    {
        stopSourceWithFade(0);
        // Deconstruction uses the ON_BUILD status, so it sounds the same as construction.
        playSeriesTypeWithFade(0, AudioSet.audioStatus.ON_BUILD);
    }

    private void OnDeconstructionEnded()
    {
        stopSourceWithFade(0);
    }

    private void OnSelected()
    {
        // Uses source 1 so that selecting does not interrupt source 0; the 0 duration means no
        // time limit.
        playSeriesType(1, AudioSet.audioStatus.ON_SELECT, 0f);
    }

    /// <summary>
    /// diff is the signed change in this building's tortured users, added to a count shared by all
    /// buildings. Example: 0 + 1 = 1 starts torture music; a later 1 - 1 = 0 calls
    /// handleTortureMusicEnd.
    /// </summary>
    private void OnTorturedUsersChanged(int diff)
    {
        MusicPlayer settings = GlobalDataContainer.It.audioManager.musicPlayer;

        int newSimsInTortureStat = settings.simsInTorture + diff;
        settings.simsInTorture = newSimsInTortureStat;

        if (newSimsInTortureStat > 0)
        {
            settings.playTortureMusic();
        }
        else if (newSimsInTortureStat <= 0)
        {
            settings.handleTortureMusicEnd();
        }
    }
}
