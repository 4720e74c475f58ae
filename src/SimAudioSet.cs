/*
 * A sim's sound-set asset that maps each sim audio status to one of its series. Each case falls
 * back to a series of the global default sim set through getSeriesOrDefaultSeries and passes
 * forceSpecificType along. ObjectAudioController.playSeriesTypeWithFade reaches this switch when a
 * sim's controller holds one of these sets. Execution voice lines sit apart in a list reached by
 * index.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "EngineAssets/System/Audio/Sims/SimAudioSet")]
public class SimAudioSet : AudioSet
{
    public AudioSeries onSimSnowballHit;
    public AudioSeries onSimFreezing;
    public AudioSeries onSimMutilation;

    public AudioSeries selectSound;
    public AudioSeries selectSoundVO;

    public AudioSeries onDiggingSound_PICKAXE;
    public AudioSeries onDiggingSound_SHOVEL;
    public AudioSeries onDiggingVO;

    public AudioSeries onHungerSound;
    public AudioSeries onTiredSound;
    public AudioSeries onEvacSound;

    public AudioSeries onLadderSound;
    public AudioSeries onSimWalkRequestVO;
    public AudioSeries onSimBuildingVO;
    public AudioSeries onFloorSound;

    public AudioSeries onRectSelectionSound;
    public AudioSeries onEmptySelectionSound;

    public AudioSeries onSimCancelActionSound;
    public AudioSeries onSimCardHoverSound;
    public AudioSeries onSimCardSwitchSound;

    public AudioSeries onSimFallingVO;

    public AudioSeries onSimDeath;
    /// <summary>
    /// Within this class, read only by getAudioSeriesByIndex for ON_SIM_DEATH_VO.
    /// </summary>
    public List<AudioSeries> onSimExecutionsVO;

    /// <summary>
    /// Passed unchanged to every getSeriesOrDefaultSeries call; its effect lies in that base
    /// method.
    /// </summary>
    public bool forceSpecificType;
    public override AudioSeries getAudioSeries(audioStatus status)
    {
        // The default set is read from global settings on every call and must be assigned, since
        // each case reads a field from it.
        SimAudioSet simDefault = GlobalDataContainer.It.audioSettings.simDefaultSet;

        switch (status)
        {
            // These three statuses fall back to the default set's selectSound rather than to a
            // field of their own kind.
            case audioStatus.ON_SIM_SNOWBALLHIT:
                return getSeriesOrDefaultSeries(onSimSnowballHit, simDefault.selectSound, forceSpecificType);
            case audioStatus.ON_SIM_FREEZING:
                return getSeriesOrDefaultSeries(onSimFreezing, simDefault.selectSound, forceSpecificType);
            case audioStatus.ON_SIM_MUTILATION:
                return getSeriesOrDefaultSeries(onSimMutilation, simDefault.selectSound, forceSpecificType);

            case audioStatus.ON_SELECT:
                return getSeriesOrDefaultSeries(selectSound, simDefault.selectSound, forceSpecificType);
            case audioStatus.ON_SELECT_VO:
                return getSeriesOrDefaultSeries(selectSoundVO, simDefault.selectSoundVO, forceSpecificType);

            case audioStatus.ON_SIM_DIGGING_PICKAXE:
                return getSeriesOrDefaultSeries(onDiggingSound_PICKAXE, simDefault.onDiggingSound_PICKAXE, forceSpecificType);
            case audioStatus.ON_SIM_DIGGING_SHOVEL:
                return getSeriesOrDefaultSeries(onDiggingSound_SHOVEL, simDefault.onDiggingSound_SHOVEL, forceSpecificType);
            case audioStatus.ON_SIM_DIGGING_VO:
                return getSeriesOrDefaultSeries(onDiggingVO, simDefault.onDiggingVO, forceSpecificType);

            case audioStatus.ON_SIM_HUNGER:
                return getSeriesOrDefaultSeries(onHungerSound, simDefault.onHungerSound, forceSpecificType);
            case audioStatus.ON_SIM_TIRED:
                return getSeriesOrDefaultSeries(onTiredSound, simDefault.onTiredSound, forceSpecificType);
            case audioStatus.ON_SIM_EVAC:
                return getSeriesOrDefaultSeries(onEvacSound, simDefault.onEvacSound, forceSpecificType);

            case audioStatus.ON_SIM_LADDER:
                return getSeriesOrDefaultSeries(onLadderSound, simDefault.onLadderSound, forceSpecificType);

            case audioStatus.ON_SIM_FLOOR:
                return getSeriesOrDefaultSeries(onFloorSound, simDefault.onFloorSound, forceSpecificType);
            case audioStatus.ON_SIM_FALLING_VO:
                return getSeriesOrDefaultSeries(onSimFallingVO, simDefault.onSimFallingVO, forceSpecificType);

            case audioStatus.ON_SIM_RECT_SELECTION:
                return getSeriesOrDefaultSeries(onRectSelectionSound, simDefault.onRectSelectionSound, forceSpecificType);
            case audioStatus.ON_SIM_EMPTY_SELECTION:
                return getSeriesOrDefaultSeries(onEmptySelectionSound, simDefault.onEmptySelectionSound, forceSpecificType);

            case audioStatus.ON_SIM_WALK_REQUEST_VO:
                return getSeriesOrDefaultSeries(onSimWalkRequestVO, simDefault.onSimWalkRequestVO, forceSpecificType);
            case audioStatus.ON_SIM_BUILDING_VO:
                return getSeriesOrDefaultSeries(onSimBuildingVO, simDefault.onSimBuildingVO, forceSpecificType);

            case audioStatus.ON_SIM_CANCEL_ACTION:
                return getSeriesOrDefaultSeries(onSimCancelActionSound, simDefault.onSimCancelActionSound, forceSpecificType);
            case audioStatus.ON_SIM_CARD_HOVER:
                return getSeriesOrDefaultSeries(onSimCardHoverSound, simDefault.onSimCardHoverSound, forceSpecificType);
            case audioStatus.ON_SIM_CARD_SWITCH:
                return getSeriesOrDefaultSeries(onSimCardSwitchSound, simDefault.onSimCardSwitchSound, forceSpecificType);

            case audioStatus.ON_SIM_DEATH:
                return getSeriesOrDefaultSeries(onSimDeath, simDefault.onSimDeath, forceSpecificType);
        }

        // Statuses without a case, including ON_SIM_DEATH_VO, return null from here.
        return null;
    }

    public override AudioSeries getAudioSeriesByIndex(audioStatus status, int index)
    {
        if (status == audioStatus.ON_SIM_DEATH_VO)
        {
            // The index wraps with modulo, so with 5 series, index 7 picks entry 2; the list must
            // be non-empty and the index non-negative, since C#'s remainder keeps the sign.
            return onSimExecutionsVO[index % onSimExecutionsVO.Count];
        }
        else
        {
            // Every other status ignores the index and uses the switch above.
            return getAudioSeries(status);
        }
    }
}
