// Stand-in for UnityEngine.Random: Unity's random helpers over one seedable System.Random.
namespace UnityEngine
{
    /// <summary>
    /// Draws every value from one System.Random that InitState replaces, so a seed repeats its own
    /// sequence here but not the sequence Unity gives for that seed.
    /// </summary>
    public static class Random
    {
        private static global::System.Random generator = new global::System.Random();

        public static void InitState(int seed)
        {
            generator = new global::System.Random(seed);
        }

        public static float value => generator.Next(0, 16777217) / 16777216f;

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive)
            {
                return (int)(minInclusive + (long)(generator.NextDouble() * ((long)maxExclusive - minInclusive)));
            }
            if (minInclusive > maxExclusive)
            {
                return (int)(minInclusive - (long)(generator.NextDouble() * ((long)minInclusive - maxExclusive)));
            }
            return minInclusive;
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (p.sqrMagnitude <= 1f)
                    {
                        return p;
                    }
                }
            }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                while (true)
                {
                    Vector2 p = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
                    if (p.sqrMagnitude <= 1f)
                    {
                        return p;
                    }
                }
            }
        }
    }
}
