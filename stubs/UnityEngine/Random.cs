// Part of the Unity stand-in: UnityEngine.Random (int range exclusive, float range inclusive).
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random rng = new System.Random();

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive) return minInclusive;
            lock (rng) return rng.Next(minInclusive, maxExclusive);
        }

        /// <summary>
        /// Unity includes max; NextDouble stays below 1 here.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            double d;
            lock (rng) d = rng.NextDouble();
            return (float)(minInclusive + (maxInclusive - minInclusive) * d);
        }
    }
}
