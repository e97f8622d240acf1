using System;

namespace Assets.BelnoFen.Scripts.Utilities
{
    public class MathUtilities
    {
        //random number generator
        private static System.Random random = new System.Random();

        //returns a random float in the range from min to max
        public static float RandomFloat(float min, float max)
        {
            // NextDouble lies in [0, 1), so the result lies in [min, max). For example, min 2, max
            // 6 and 0.5 give 4.
            return min + (float)random.NextDouble() * (max - min);
        }
    }
}
