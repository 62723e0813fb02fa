// Stand-in for the Unity engine: seedable UnityEngine.Random.

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_Rng = new System.Random(0);

        public static void InitState(int seed) { s_Rng = new System.Random(seed); }

        // 2^24 + 1 evenly spaced values so both 0 and 1 can occur.
        public static float value => s_Rng.Next(0, 16777217) / 16777216f;

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        public static int Range(int minInclusive, int maxExclusive)
            => maxExclusive <= minInclusive ? minInclusive : (int)s_Rng.NextInt64(minInclusive, maxExclusive);
    }
}
