// Stand-in for Unity (UnityEngine): Time — frame clock driven by StandIn.RunFrame (scaled, unscaled and fixed-step time).
using System;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Unity's Maximum Allowed Timestep: a longer frame counts as this long.</summary>
        const float MaxDelta = 1f / 3f;
        internal static double timeD, unscaledTimeD, fixedTimeD;
        internal static bool inFixed;
        static float delta, unscaledDelta;
        static int frames;

        /// <summary>Inside FixedUpdate it is the fixed step, as in Unity.</summary>
        public static float deltaTime => inFixed ? fixedDeltaTime : delta;
        public static float unscaledDeltaTime => unscaledDelta;
        public static float time => (float)(inFixed ? fixedTimeD : timeD);
        public static float unscaledTime => (float)unscaledTimeD;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount => frames;

        internal static void Advance(float realDelta)
        {
            frames++;
            unscaledDelta = realDelta;
            unscaledTimeD += realDelta;
            delta = Math.Min(realDelta, MaxDelta) * timeScale;
            timeD += delta;
        }

        internal static void Reset()
        {
            timeD = unscaledTimeD = fixedTimeD = 0;
            delta = unscaledDelta = 0;
            frames = 0;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
        }
    }
}
