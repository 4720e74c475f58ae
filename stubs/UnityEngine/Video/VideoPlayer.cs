// Stand-in for Unity (UnityEngine.Video): VideoPlayer, VideoClip — a played clip runs its length in game time, no picture or sound.
using System.Collections.Generic;

namespace UnityEngine.Video
{
    public sealed class VideoClip : Object
    {
        public double length { get; set; }
    }

    /// <summary>Audio goes out directly (one track), so its volume can be set per track.</summary>
    public sealed class VideoPlayer : Behaviour
    {
        readonly Dictionary<ushort, float> trackVolumes = new Dictionary<ushort, float>();
        float start;
        bool playing;
        public VideoClip clip { get; set; }
        public bool canSetDirectAudioVolume => true;
        public ushort controlledAudioTrackCount { get; set; } = 1;
        public void SetDirectAudioVolume(ushort trackIndex, float volume) => trackVolumes[trackIndex] = volume;

        public double time => playing && clip != null ? System.Math.Min(Time.time - start, clip.length) : 0.0;
        public bool isPlaying => playing && clip != null && Time.time - start < clip.length;

        public void Play() { playing = true; start = Time.time; }
    }
}
