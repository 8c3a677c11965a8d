/*
 * Supplies stand-alone numeric helpers that share no state. They cover tick-based date minimum and
 * maximum, a modulo that stays non-negative for a positive divisor, maxima over parameter arrays,
 * clamping to a range with a choice of which bound wins, and thin wrappers over Math rounding.
 */
using System;

namespace C1.WinUI.Core
{
    internal static class MathEx
    {
        public static DateTime Min(DateTime date1, DateTime date2)
        {
            // Only Ticks are compared, and new DateTime(long) gives the result an unspecified
            // Kind, whatever the inputs carried.
            return new DateTime(Math.Min(date1.Ticks, date2.Ticks));
        }

        public static DateTime Max(DateTime date1, DateTime date2)
        {
            return new DateTime(Math.Max(date1.Ticks, date2.Ticks));
        }

        /// <summary>
        /// Performs absolute modulo (result is always positive).
        /// </summary>
        /// <param name="x">The number to divide.</param>
        /// <param name="m">The divisor.</param>
        /// <returns>The result of dividing <paramref name="x"/> by <paramref name="m"/>.</returns>
        public static int AbsMod(int x, int m)
        {
            // C# remainder takes the sign of x, so x = -7, m = 3 gives r = -1, and the result is
            // -1 + 3 = 2.
            var r = x % m;
            return r >= 0 ? r : r + m;
        }

        internal static double Max(params double[] values)
        {
            // An empty array throws here instead of returning the seed value.
            if (values.Length < 1)
            {
                throw new ArgumentException("values should have at least one element");
            }

            double max = double.MinValue;
            foreach (double item in values)
            {
                max = Math.Max(max, item);
            }

            return max;
        }

        internal static int Max(params int[] values)
        {
            if (values.Length < 1)
            {
                throw new ArgumentException("values should have at least one element");
            }

            // int.MinValue is the identity for Math.Max, so the loop ends with the largest
            // element; for { 3, 9, 4 } it returns 9.
            int max = int.MinValue;
            foreach (int item in values)
            {
                max = Math.Max(max, item);
            }

            return max;
        }

        /// <summary>
        /// Returns a number within a range.
        /// </summary>
        internal static int Between(int min, int max, int value, bool maxPriority = true)
        {
            // maxPriority decides which bound wins when min > max. With min = 10, max = 5 and
            // value = 7, the true path returns 5 and the false path returns 10. When min <= max,
            // both paths give the same clamp.
            return maxPriority ? Math.Min(max, Math.Max(min, value)) : Math.Max(min, Math.Min(max, value));
        }

        /// <summary>
        /// Returns a number within a range.
        /// </summary>
        internal static double Between(double min, double max, double value, bool maxPriority = true)
        {
            return maxPriority ? Math.Min(max, Math.Max(min, value)) : Math.Max(min, Math.Min(max, value));
        }

        /// <summary>
        /// Returns a number within a range.
        /// </summary>
        internal static float Between(float min, float max, float value, bool maxPriority = true)
        {
            return maxPriority ? Math.Min(max, Math.Max(min, value)) : Math.Max(min, Math.Min(max, value));
        }

        public static double Ceiling(double value)
        {
            return Math.Ceiling(value);
        }

        public static double Floor(double value)
        {
            return Math.Floor(value);
        }
    }
}
