/*
 * Builds silent sound data: one blank clip goes into a single series, Silence, and Sounds<T> puts
 * that series into every series field of a sound set, so every sound entry resolves to the same
 * blank clip. MakeAudio must assign Silence before it calls Sounds, which reads it, and then makes
 * the sim and building sets the defaults on Audio.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    /// <summary>The game's sound data, silent: one series holding one blank clip stands in for every sound set entry.</summary>
    public static partial class Assets
    {
        public static AudioSeries Silence;
        public static SimAudioSet SimSounds;
        public static BuildingAudioSet BuildingSounds;
        public static MusicPlaylistByScenario Playlist;

        static void MakeAudio(HellSettings s)
        {
            var clip = SceneKit.Asset<AudioObject>("SilentClip");
            clip.clip = SceneKit.Sound("Silence", 1f);
            clip.settings = new SoundObjectSettings();
            Silence = SceneKit.Asset<AudioSeries>("Silence");
            Silence.audioSeries.Add(clip);
            SimSounds = Sounds<SimAudioSet>("SimSounds");
            BuildingSounds = Sounds<BuildingAudioSet>("BuildingSounds");
            Playlist = Sounds<MusicPlaylistByScenario>("Playlist");
            Audio.simDefaultSet = SimSounds;
            Audio.buildingDefaultSet = BuildingSounds;
        }

        /// <summary>A sound set with the silent series in each of its series fields.</summary>
        public static T Sounds<T>(string name) where T : ScriptableObject
        {
            var set = SceneKit.Asset<T>(name);
            // Walks from T up to ScriptableObject one class at a time with DeclaredOnly, so
            // private fields declared in base classes are reached and no field is visited twice;
            // for T equal to ScriptableObject nothing is filled.
            for (var t = typeof(T); t != typeof(ScriptableObject); t = t.BaseType)
                foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    // Field types must match exactly: a field typed as a subclass of AudioSeries,
                    // or as an array of series, is left as it is; each list field gets a new list
                    // of its own.
                    if (f.FieldType == typeof(AudioSeries))
                        f.SetValue(set, Silence);
                    else if (f.FieldType == typeof(List<AudioSeries>))
                        f.SetValue(set, new List<AudioSeries> { Silence });
                }
            return set;
        }
    }
}
