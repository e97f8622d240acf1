/*
 * Generic numeric helpers: clamping any IComparable, testing whether two line segments intersect,
 * and linear interpolation of floats.
 */
namespace Assets.BelnoFen.GameEngine.Common.Utils
{
    using System;

    public static class MathHelper
    {
        /// <summary>
        /// Min is tested first, so when min exceeds max a value below min yields min; e.g. Clamp(5,
        /// 1, 3) returns 3.
        /// </summary>
        public static T Clamp<T>(T value, T min, T max) where T : IComparable
        {
            if (value.CompareTo(min) < 0)
            {
                value = min;
            }
            else if (value.CompareTo(max) > 0)
            {
                value = max;
            }

            return value;
        }

        public static bool HasIntersection(float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
        {
            // Bounding-box rejection: segments whose x or y extents do not overlap cannot meet.
            if (Math.Max(x1, x2) < Math.Min(x3, x4) ||
                Math.Max(x3, x4) < Math.Min(x1, x2) ||
                Math.Max(y1, y2) < Math.Min(y3, y4) ||
                Math.Max(y3, y4) < Math.Min(y1, y2))
            {
                return false;
            }

            var x12 = x2 - x1;
            var y12 = y2 - y1;

            var a = x12 * (y3 - y1) - (x3 - x1) * y12;
            var b = x12 * (y4 - y1) - (x4 - x1) * y12;

            if (a * b > 0)
            {
                return false;
            }

            var x34 = x4 - x3;
            var y34 = y4 - y3;

            var c = x34 * (y1 - y3) - (x1 - x3) * y34;
            var d = x34 * (y2 - y3) - (x2 - x3) * y34;

            // The same test is run from segment 3–4 (c = -4, d = 4 in the example, so true). A
            // zero product counts touching endpoints and collinear overlap as an intersection.
            return c * d <= 0;
        }

        /// <summary>
        ///     Linear interpolation between the specified values.
        /// </summary>
        /// <param name="a">The start value.</param>
        /// <param name="b">The end value.</param>
        /// <param name="t">The interpolation value.</param>
        /// <returns>The interpolated value.</returns>
        public static float LerpFloat(float a, float b, double t)
        {
            // t is not clamped, so values outside 0..1 extrapolate; e.g. a = 2, b = 6, t = 0.25
            // gives 3.
            return (float)(a + (t * (b - a)));
        }
    }
}
