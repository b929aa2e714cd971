// Stand-in for UnityEngine's Random: a seeded xorshift128 generator with Unity's Range rules, plus a host seed hook.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static uint s0, s1, s2, s3;
        static int? hostSeed;

        static Random()
        {
            Seed(Guid.NewGuid().GetHashCode());
        }

        // Host hook: while a host seed is set, InitState(x) seeds with the host seed instead of x.
        // Setting a seed also re-seeds at once; null goes back to the game's own seeds.
        public static void SetHostSeed(int? seed)
        {
            hostSeed = seed;
            if (seed.HasValue)
            {
                Seed(seed.Value);
            }
        }

        public static void InitState(int seed)
        {
            Seed(hostSeed.HasValue ? hostSeed.Value : seed);
        }

        static void Seed(int seed)
        {
            s0 = (uint)seed;
            s1 = s0 * 1812433253u + 1u;
            s2 = s1 * 1812433253u + 1u;
            s3 = s2 * 1812433253u + 1u;
        }

        static uint Next()
        {
            uint t = s0 ^ (s0 << 11);
            s0 = s1;
            s1 = s2;
            s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        // A float in [0, 1], both ends included.
        public static float value
        {
            get { return (Next() & 0x7FFFFFu) / 8388607f; }
        }

        // Float range: min and max both included.
        public static float Range(float minInclusive, float maxInclusive)
        {
            float t = value;
            return minInclusive + (maxInclusive - minInclusive) * t;
        }

        // Int range: min included, max excluded; min when they are equal; (max, min] when min > max.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive)
            {
                return minInclusive;
            }
            if (minInclusive < maxExclusive)
            {
                uint span = (uint)((long)maxExclusive - minInclusive);
                return (int)(minInclusive + (long)(Next() % span));
            }
            uint back = (uint)((long)minInclusive - maxExclusive);
            return (int)(minInclusive - (long)(Next() % back));
        }
    }
}
