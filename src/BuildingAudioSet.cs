/*
 * Asset that maps AudioSet statuses to building sound series. Each status passes this asset's
 * field, the same field of the global default building set and forceSpecificType to
 * getSeriesOrDefaultSeries. It also reaches sim voice-overs through an optional
 * BuildingVoiceOversSet. BuildingAudioController reaches all of this through the inherited
 * getAudioSeries and getSimAudioSeriesVersion calls.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "EngineAssets/System/Audio/Buildings/BuildingAudioSet")]
public class BuildingAudioSet : AudioSet
{
    public AudioSeries evesThroneGrowing;
	public AudioSeries snowmanLaugh;
	public AudioSeries snowmanThrow;
	public AudioSeries walkOnFloorSound;
	public AudioSeries selectSound;
    public AudioSeries oneInsideSound;
    public AudioSeries overOneInsideSound;
    public AudioSeries idleSound;
    public AudioSeries onBuildSound;
    public AudioSeries onBuildDoneSound;
    public AudioSeries onDeconstructionSound;
    public AudioSeries onDeconstructionDoneSound;
    public AudioSeries onLoopSound;
    public AudioSeries onLoopSound2;
    public AudioSeries onLoopEndSound;
    public AudioSeries onLoopEndSound2;
    /// <summary>
    /// Optional; when it is null, getSimAudioSeriesVersion returns null.
    /// </summary>
    public BuildingVoiceOversSet buildingLoopVO;
    
    // force yse of single serie (e.g. snowman != snowwoman)
    public bool forceSpecificType;

    public override AudioSeries getAudioSeries(audioStatus status)
    {
        // The global default set is read on every lookup, even when this asset is that default
        // set. Its fields are read directly, so it must be assigned.
        BuildingAudioSet defaultSet = GlobalDataContainer.It.audioSettings.buildingDefaultSet;
        switch (status)
        {
	        case audioStatus.SNOWMAN_LAUGH:
	        {
                return getSeriesOrDefaultSeries(snowmanLaugh, defaultSet.snowmanLaugh
                    , forceSpecificType);
            }
	        case audioStatus.SNOWMAN_THROW:
	        {
	            return getSeriesOrDefaultSeries(snowmanThrow, defaultSet.snowmanThrow
                    , forceSpecificType);
            }

            case audioStatus.FLOOR_WALK:
	        {
	            return getSeriesOrDefaultSeries(walkOnFloorSound, defaultSet.walkOnFloorSound
                    , forceSpecificType);
            }
            // BuildingAudioController requests this when production enters IN_CYCLE and when
            // construction ends in IDLE.
            case audioStatus.ON_IDLE:
            {
                return getSeriesOrDefaultSeries(idleSound, defaultSet.idleSound
                    , forceSpecificType);
            }
            case audioStatus.ONE_SIM_INSIDE:
            {
	            return getSeriesOrDefaultSeries(oneInsideSound, defaultSet.oneInsideSound
                    , forceSpecificType);
            }
            case audioStatus.ON_BUILD:
            {
	            return getSeriesOrDefaultSeries(onBuildSound, defaultSet.onBuildSound
                    , forceSpecificType);
            }
            // The two request statuses read the "Done" fields: ON_BUILD_REQUEST reads
            // onBuildDoneSound, and ON_DECONSTRUCTION_REQUEST below reads
            // onDeconstructionDoneSound.
            case audioStatus.ON_BUILD_REQUEST:
            {
	            return getSeriesOrDefaultSeries(onBuildDoneSound, defaultSet.onBuildDoneSound
                    , forceSpecificType);
            }
            case audioStatus.ON_DECONSTRUCTION:
            {
	            return getSeriesOrDefaultSeries(onDeconstructionSound, defaultSet.onDeconstructionSound
                    , forceSpecificType);
            }
            case audioStatus.ON_DECONSTRUCTION_REQUEST:
            {
	            return getSeriesOrDefaultSeries(onDeconstructionDoneSound, defaultSet.onDeconstructionDoneSound
                    , forceSpecificType);
            }
            // ON_LOOP, ON_LOOP2 and their _END pairs feed the loop layers that
            // BuildingAudioController plays on sources 2 and 4.
            case audioStatus.ON_LOOP:
            {
	            return getSeriesOrDefaultSeries(onLoopSound, defaultSet.onLoopSound
                    , forceSpecificType);
            }
            case audioStatus.ON_LOOP_END:
            {
	            return getSeriesOrDefaultSeries(onLoopEndSound, defaultSet.onLoopEndSound
                    , forceSpecificType);
            }
            case audioStatus.ON_LOOP2:
            {
	            return getSeriesOrDefaultSeries(onLoopSound2, defaultSet.onLoopSound2
                    , forceSpecificType);
            }
            case audioStatus.ON_LOOP2_END:
            {
	            return getSeriesOrDefaultSeries(onLoopEndSound2, defaultSet.onLoopEndSound2
                    , forceSpecificType);
            }
            case audioStatus.OVER_ONE_SIM_INSIDE:
            {
	            return getSeriesOrDefaultSeries(overOneInsideSound, defaultSet.overOneInsideSound
                    , forceSpecificType);
            }
            case audioStatus.ON_SELECT:
            {
	            return getSeriesOrDefaultSeries(selectSound, defaultSet.selectSound
                    , forceSpecificType);
            }
        }

        // A status with no case returns null. CustomAudioSource.PlaySeriesType then stores that
        // null and plays nothing.
        return null;
    }
    
    /// <summary>
    /// Hands level, sex and version unchanged to the voice-over set.
    /// </summary>
    public override AudioSeries getSimAudioSeriesVersion(int level, int sex, int version)
    {
        if(buildingLoopVO == null) return null;
        return buildingLoopVO.getSimAudioSeriesByLevelAndSex(level, sex, version);
    }
}
