// Stand-in for Unity (UnityEngine): Random — seedable random numbers with Unity's ranges.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) => rng = new System.Random(seed);
        /// <summary>A number in [0, 1], both ends included.</summary>
        public static float value => rng.Next(0, 16777217) / 16777216f;
        public static float Range(float min, float max) => min + (max - min) * value;
        public static int Range(int min, int max) => min == max ? min : min < max ? rng.Next(min, max) : max + 1 + rng.Next(min - max);
        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 p;
                do p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (p.sqrMagnitude > 1f);
                return p;
            }
        }
    }
}
