// Stand-in for UnityEngine.Random, written for this project (Dinocide scripts on .NET); not Unity's code.
// One shared generator; setting seed restarts it, so a host or a test can make the game's rolls repeatable.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static readonly object Gate = new object();

        private static int seedValue = Environment.TickCount;

        private static System.Random generator = new System.Random(seedValue);

        /// <summary>The seed the generator was last started with; setting it starts the generator again.</summary>
        public static int seed
        {
            get
            {
                lock (Gate)
                {
                    return seedValue;
                }
            }

            set
            {
                lock (Gate)
                {
                    seedValue = value;
                    generator = new System.Random(value);
                }
            }
        }

        /// <summary>A number in [0, 1], both ends included.</summary>
        public static float value
        {
            get
            {
                lock (Gate)
                {
                    // 2^24 + 1 equally likely steps from 0 to 1: every one is exact in a float.
                    return generator.Next(0, 16777217) / 16777216f;
                }
            }
        }

        /// <summary>A number in [minInclusive, maxInclusive].</summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + ((maxInclusive - minInclusive) * value);
        }

        /// <summary>
        /// An integer in [minInclusive, maxExclusive); minInclusive when the two are equal. When max is below min
        /// the answer is in (maxExclusive, minInclusive].
        /// </summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive == minInclusive)
            {
                return minInclusive;
            }

            lock (Gate)
            {
                if (maxExclusive > minInclusive)
                {
                    return (int)(minInclusive + generator.NextInt64((long)maxExclusive - minInclusive));
                }

                return (int)(minInclusive - generator.NextInt64((long)minInclusive - maxExclusive));
            }
        }
    }
}
