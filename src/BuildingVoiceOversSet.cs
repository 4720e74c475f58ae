/*
 * Asset holding sim voice-over series for three building levels. Within each level list the
 * entries alternate by sex. Lookup picks a level list, falls back to lower levels when higher
 * lists are empty, and wraps the computed index around that list's length.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "EngineAssets/System/Audio/Buildings/BuildingVOSet")]
public class BuildingVoiceOversSet : ScriptableObject
{
    [Tooltip("VO muszą być przypisywane w kolejności \"female, male\", powtórzonej wg. ilości zestawów (np. dla dwóch: female, male, female, male).")]
    public List<AudioSeries> level1Versions = new List<AudioSeries>();
    [Tooltip("VO muszą być przypisywane w kolejności \"female, male\", powtórzonej wg. ilości zestawów (np. dla dwóch: female, male, female, male).")]
	public List<AudioSeries> level2Versions = new List<AudioSeries>();
    [Tooltip("VO muszą być przypisywane w kolejności \"female, male\", powtórzonej wg. ilości zestawów (np. dla dwóch: female, male, female, male).")]
	public List<AudioSeries> level3Versions = new List<AudioSeries>();

    /// <summary>
    /// Example: version 2, sex 1 gives id 5; a level1 list of 4 entries yields 5 % 4 = 1, the male
    /// entry of the first pair. A level-3 request with an empty level3 list reads level2, or level1
    /// when level2 is empty too. The list chosen must not be empty, because id is taken modulo its
    /// count.
    /// </summary>
    public AudioSeries getSimAudioSeriesByLevelAndSex(int level, int sex, int version) 
    {
        // Female(sex == 0) serie counts as 0, 2, 4,
        // Male(sex == 1) serie counts as 1, 3, 5
        // So version in audio manager must be (version * 2 + sex).
        int id = version * 2 + sex;

        if (level == 1 || (level3Versions.Count == 0 && level2Versions.Count == 0))
        {
            id %= level1Versions.Count;
            return level1Versions[id];
        }

        if (level == 2 || level3Versions.Count == 0)
        {
            id %= level2Versions.Count;
            return level2Versions[id];
        }

        id %= level3Versions.Count;
        return level3Versions[id];
    }
}
