/*
 * Base asset mapping the audio events listed in audioStatus to AudioSeries. Its lookup methods are
 * virtual and return null here, so only derived sets yield series. getClipByUsersCount builds on
 * getAudioSeries, and getSeriesOrDefaultSeries chooses between a main and an alternative series.
 */
using UnityEngine;

public class AudioSet : ScriptableObject
{
    public enum audioStatus
    {
        SNOWMAN_LAUGH,
        SNOWMAN_THROW,
        IMPACTION,
        ON_SIM_SNOWBALLHIT,
        ON_SIM_FREEZING,
        ON_SIM_MUTILATION,
        FLOOR_WALK,
        ON_SELECT,
        ONE_SIM_INSIDE,
        OVER_ONE_SIM_INSIDE,
        ON_IDLE,
        ON_BUILD,
        ON_BUILD_REQUEST,
        ON_DECONSTRUCTION,
        ON_DECONSTRUCTION_REQUEST,
        ON_LOOP,
        ON_LOOP2,
        ON_LOOP_END,
        ON_LOOP2_END,

        ON_SELECT_VO,
        ON_SIM_WALK_REQUEST_VO,
        ON_SIM_BUILDING_VO,
        ON_SIM_DIGGING_PICKAXE,
        ON_SIM_DIGGING_SHOVEL,
        ON_SIM_DIGGING_VO,
        ON_SIM_HUNGER,
        ON_SIM_TIRED,
        ON_SIM_EVAC,
        ON_SIM_LADDER,
        ON_SIM_FLOOR,
        ON_SIM_FALLING_VO,
        ON_SIM_RECT_SELECTION,
        ON_SIM_EMPTY_SELECTION,
        ON_SIM_CANCEL_ACTION,
        ON_SIM_CARD_HOVER,
        ON_SIM_CARD_SWITCH,
        ON_SIM_DEATH,
        ON_SIM_DEATH_VO,
    }

    public virtual AudioSeries getAudioSeries(audioStatus status)
    {
        return null;
    }

    public virtual AudioSeries getAudioSeriesByIndex(audioStatus status, int index)
    {
        return null;
    }

    /// <summary>
    /// Returns main when set; alternative is used only when main is null and forceMain is false,
    /// otherwise the result is null.
    /// </summary>
    public AudioSeries getSeriesOrDefaultSeries(AudioSeries main, AudioSeries alternative, bool forceMain)
    {
        if (main != null)
            return main;

        if (!forceMain && alternative != null)
            return alternative;

        return null;
    }

    /// <summary>
    /// Picks by occupant count: 0 gives ON_IDLE, 1 gives ONE_SIM_INSIDE, and 2 or more give
    /// OVER_ONE_SIM_INSIDE; a negative count returns null.
    /// </summary>
    public virtual AudioSeries getClipByUsersCount(int count)
    {
        if (count == 0)
            return getAudioSeries(audioStatus.ON_IDLE);

        if (count == 1)
            return getAudioSeries(audioStatus.ONE_SIM_INSIDE);

        if (count > 1)
            return getAudioSeries(audioStatus.OVER_ONE_SIM_INSIDE);

        return null;
    }

    /// <summary>
    /// Ignores its arguments here and returns null.
    /// </summary>
    public virtual AudioSeries getSimAudioSeriesVersion(int level, int sex, int version)
    {
        return null;
    }
}
