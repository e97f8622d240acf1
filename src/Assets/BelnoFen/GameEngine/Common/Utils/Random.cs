/*
 * Static random helpers. Most draws come from UnityEngine.Random, while a separate System.Random
 * instance serves callers and the extension overloads. SetSeed and SetSeedRandom reseed both
 * generators together.
 */
namespace Assets.BelnoFen.GameEngine.Common.Utils
{
    using System;

    using UnityEngine;

    public static class Random
    {
        private static System.Random instance = new System.Random();

        public static System.Random Instance => instance;

        public static int Next()
        {
            // The upper bound is exclusive, so int.MaxValue itself is never returned.
            return UnityEngine.Random.Range(0, int.MaxValue);
        }

        public static int Next(int maxValue)
        {
            return UnityEngine.Random.Range(0, maxValue);
        }

        public static int Next(int minValue, int maxValueExclusive)
        {
            return UnityEngine.Random.Range(minValue, maxValueExclusive);
        }

        /// <summary>
        /// The value is a float widened to double, so it carries only float precision.
        /// </summary>
        public static double NextDouble()
        {
            return UnityEngine.Random.value;
        }

        public static float NextFloat()
        {
            return UnityEngine.Random.value;
        }

        /// <summary>
        /// Extension on any System.Random, whose NextDouble is below 1, narrowed to float.
        /// </summary>
        public static float NextFloat(this System.Random random)
        {
            return (float)random.NextDouble();
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            // The draw scales the span, e.g. Range(2f, 4f) with a draw of 0.5 gives 3.
            return minInclusive + ((maxInclusive - minInclusive) * NextFloat());
        }

        public static float Range(this System.Random random, float minInclusive, float maxInclusive)
        {
            // Because System.Random.NextDouble stays below 1, results approach maxInclusive
            // without the double draw reaching it.
            return minInclusive + ((maxInclusive - minInclusive) * random.NextFloat());
        }

        /// <summary>
        /// Unlike the float overloads, the int overload keeps an exclusive upper bound.
        /// </summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            return Next(minInclusive, maxExclusive);
        }

        /// <summary>
        /// Both generators are reseeded, so the same seed replays the same sequences from each.
        /// </summary>
        public static void SetSeed(int seed)
        {
            instance = new System.Random(seed);
            UnityEngine.Random.seed = seed;
        }

        public static void SetSeedRandom()
        {
            instance = new System.Random();
            // Casting Ticks to int keeps only the low 32 bits in an unchecked context.
            UnityEngine.Random.seed = (int)DateTime.Now.Ticks;
        }
    }
}
