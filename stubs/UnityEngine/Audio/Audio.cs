// Stand-in for Unity (UnityEngine, UnityEngine.Audio): AudioSource, AudioClip, AudioMixer(Group) — playback state on the real-time clock, no sound.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }

    /// <summary>Keeps the values set on its exposed parameters.</summary>
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
    }
}

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    /// <summary>
    /// A played clip runs in real time at its pitch and ends after its length unless it loops.
    /// </summary>
    public class AudioSource : Behaviour
    {
        float start, pausedAt;
        bool playing, paused;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }

        float Elapsed => ((paused ? pausedAt : Time.unscaledTime) - start) * pitch;

        public bool isPlaying => playing && !paused && clip != null && (loop || Elapsed < clip.length);

        public float time
        {
            get
            {
                if (!playing || clip == null || clip.length <= 0f) return 0f;
                float t = Elapsed;
                return loop ? t % clip.length : t < clip.length ? t : 0f;
            }
            set => start = (paused ? pausedAt : Time.unscaledTime) - value / pitch;
        }

        void OnEnable() { if (playOnAwake) Play(); }
        public void Play() { playing = clip != null; paused = false; start = Time.unscaledTime; }
        public void Stop() { playing = false; paused = false; }
        public void Pause() { if (isPlaying) { paused = true; pausedAt = Time.unscaledTime; } }
        public void UnPause() { if (paused) { paused = false; start += Time.unscaledTime - pausedAt; } }
    }
}
