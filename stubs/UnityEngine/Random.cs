// Part of the Unity engine stand-in: seeded random numbers so runs repeat.
namespace UnityEngine
{
    public static class Random
    {
        private const int DEFAULT_SEED = 12345;

        private static System.Random smGenerator = new System.Random(DEFAULT_SEED);

        /// <summary>
        /// Between 0 and 1, both included.
        /// </summary>
        public static float value => (float)smGenerator.NextDouble();

        /// <summary>
        /// The maximum is excluded. When max is not above min, min is returned.
        /// </summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive)
            {
                return minInclusive;
            }

            return smGenerator.Next(minInclusive, maxExclusive);
        }

        /// <summary>
        /// Both ends are included.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (float)smGenerator.NextDouble() * (maxInclusive - minInclusive);
        }

        public static void InitState(int seed)
        {
            smGenerator = new System.Random(seed);
        }
    }
}
