// Stand-in for UnityEngine.Mathf, written for this project (Dinocide scripts on .NET); not Unity's code.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;

        public const float Rad2Deg = (float)(180.0 / Math.PI);

        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        public static float Sin(float f)
        {
            return (float)Math.Sin(f);
        }

        public static float Cos(float f)
        {
            return (float)Math.Cos(f);
        }

        /// <summary>The angle in radians of the point (x, y), from -PI to PI.</summary>
        public static float Atan2(float y, float x)
        {
            return (float)Math.Atan2(y, x);
        }

        /// <summary>value kept within [min, max].</summary>
        public static float Clamp(float value, float min, float max)
        {
            if (value < min)
            {
                return min;
            }

            return value > max ? max : value;
        }

        public static float Clamp01(float value)
        {
            return Clamp(value, 0f, 1f);
        }

        /// <summary>Goes from a to b by t, t clamped to [0, 1].</summary>
        public static float Lerp(float a, float b, float t)
        {
            return a + ((b - a) * Clamp01(t));
        }
    }
}
