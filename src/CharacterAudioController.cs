/*
 * Turns a sim's Character events, subscribed in Awake, into voice and action series on numbered
 * source slots of the base ObjectAudioController: slot 0 for voice lines, 1 for selection,
 * snowball and death sounds, and 3 for digging tools and the selection voice line. Most voice
 * calls fade old sources out first, while digging and selection cut them off through
 * playSeriesType.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterAudioController : ObjectAudioController
{
    /// <summary>
    /// Picks the distributor's list: 1 takes the male sets and any other value the female sets; it
    /// is also passed as the gender when choosing in-building series.
    /// </summary>
    public int sex =0;
    public int VOtype;

    public override void SetAudioSet(AudioSet set)
    {
        if (set != null)
        {
            audioSet = set;
        }
        else
        {
            // getNextDistributedId returns the index that GetSimAudioSet then advances to, so
            // VOtype matches the chosen set's index: with three sets in that list and a counter of
            // 0, both give 1. Calling them the other way round would give the index after the
            // chosen one.
            VOtype = GlobalDataContainer.It.audioManager.simAudioSetDistributor.getNextDistributedId(sex);
            audioSet = GlobalDataContainer.It.audioManager.simAudioSetDistributor.GetSimAudioSet(sex);
        }
    }

    public void setSex(int isMale)
    {
        sex = isMale;
    }

    public void setVoiceType(int type)
    {
        VOtype = type;
    }

    protected override void Awake()
    {
        base.Awake();
        Character objectComponent = GetComponent<Character>();
        objectComponent.OnStartedConstructing += OnStartedConstructing;
        objectComponent.OnStartedFalling += OnStartedFalling;
        objectComponent.OnStartedUsingConstruction += OnStartedUsingConstruction;
        objectComponent.OnStartedDigging += OnStartedDigging;
        objectComponent.OnSelected += OnSelected;
        objectComponent.OnBuildingUseOver += OnBuildingUseOver;
        objectComponent.OnWalkStarted += OnWalkStarted;
        objectComponent.OnControllerStateReset += OnControllerStateReset;
        objectComponent.onDeath += onDeath;
    }

    public void Start()
    {
        if (GlobalDataContainer.It.audioSettings.randomizedPitch)
        {
            float lowerOffset = GlobalDataContainer.It.audioSettings.pitchLowerOffset;
            float upperOffset = GlobalDataContainer.It.audioSettings.pitchUpperOffset;

            // Pitch falls in [1 - lower, 1 + upper], so offsets of 0.1 and 0.2 give 0.9 to 1.2;
            // the base class copies it onto new current sources.
            _pitch = Random.Range(1 - lowerOffset, 1 + upperOffset);
        }
    }

    public void SimFreezingVO(bool play)
    {
        // Fading with both set resets the slot's state to -1, so the play below creates a fresh
        // current source instead of an optional one.
        stopSourceWithFade(0, true);

        if (play)
        {
            playSeriesTypeWithFade(0, AudioSet.audioStatus.ON_SIM_FREEZING);
        }
    }

    public void PlayOnSnowballHit()
    {
        stopSourceWithFade(1, true);
        playSeriesTypeWithFade(1, AudioSet.audioStatus.ON_SIM_SNOWBALLHIT);
    }

    public void playSimOnBuildVO(int stepsFrom)
    {
    }

    public void playSimWalkToVO(int steps)
    {
        // Short walks stay silent: with a minimum of 5, a path of 3 points plays nothing.
        if (steps >= GlobalDataContainer.It.audioSettings.simMinimumStepsForWalkVO)
            playSeriesTypeWithFade(0, AudioSet.audioStatus.ON_SIM_WALK_REQUEST_VO);
    }

    public void playSimInBuildingAudio(ConstructionObject obj)
    {
        AudioSeries serie = getSimInBuildingSerie(obj, sex);
        stopSourceWithFade(0, true);
        // A null series returns early, leaving slot 0 only faded out.
        playSeriesTypeWithFade(0, serie);
    }

    public AudioSeries getSimInBuildingSerie(ConstructionObject obj, int gender)
    {
        // Picks from the construction's own audio set by its construction level, the given gender
        // and this sim's VOtype.
        return obj.audioController.audioSet.getSimAudioSeriesVersion(obj.construct.constructionLevel, gender,VOtype );
    }
    
    public void stopSimVoiceAudio()
    {
        stopSourceWithFade(0, true);
        stopSourceWithFade(3, true);
    }

    private void OnStartedConstructing()
    {
        playSeriesTypeWithFade(0, AudioSet.audioStatus.ON_SIM_BUILDING_VO);
    }

    private void OnStartedFalling()
    {
        playSeriesTypeWithFade(0, AudioSet.audioStatus.ON_SIM_FALLING_VO);
    }

    private void OnStartedUsingConstruction(ConstructionObject construction)
    {
        playSimInBuildingAudio(construction);
    }

    private void OnStartedDigging(bool useShovel)
    {
        if (useShovel)
        {
            playSeriesType(3, AudioSet.audioStatus.ON_SIM_DIGGING_SHOVEL);
            playSeriesType(0, AudioSet.audioStatus.ON_SIM_DIGGING_VO);
        }
        else
        {
            playSeriesType(3, AudioSet.audioStatus.ON_SIM_DIGGING_PICKAXE);
            playSeriesType(0, AudioSet.audioStatus.ON_SIM_DIGGING_VO);
        }
    }

    private void OnSelected()
    {
        playSeriesType(1, AudioSet.audioStatus.ON_SELECT);
        playSeriesType(3, AudioSet.audioStatus.ON_SELECT_VO);
    }

    private void OnBuildingUseOver()
    {
        stopSimVoiceAudio();
    }

    private void onDeath()
    {
        stopSimVoiceAudio();
        playSeriesType(1, AudioSet.audioStatus.ON_SIM_DEATH );
    }

    private void OnWalkStarted(List<Vector2> path)
    {
        playSimWalkToVO(path.Count);
    }

    private void OnControllerStateReset()
    {
        stopSingleSeries(3);
        stopSourceWithFade(0, true, 5f);
    }
}
