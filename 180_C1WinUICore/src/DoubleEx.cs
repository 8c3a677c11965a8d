/*
 * Floating-point comparison helpers that use a fixed absolute tolerance of 0.001.
 */
using System;

namespace C1.WinUI.Core
{
    internal static class DoubleEx
    {
        public const double Epsilon = 0.001;

        // https://learn.microsoft.com/en-us/uwp/api/windows.foundation.math
        public static bool ApproximateEquals(this double src, double dest)
        { 
            // The tolerance is absolute, not relative, so 1.0005 matches 1.0 but 1000.002 does not
            // match 1000.0.
            return Math.Abs(src - dest) <= Epsilon; 
        }

        public static bool EqualsOrBothNanOrInfinity(double x, double y)
        {
            // NaN never equals itself, and Infinity minus Infinity is NaN, so the tolerance test
            // would reject both cases; they are therefore checked explicitly before it.
            return (double.IsNaN(x) && double.IsNaN(y)) ||
                   (double.IsPositiveInfinity(x) && double.IsPositiveInfinity(y)) ||
                   (double.IsNegativeInfinity(x) && double.IsNegativeInfinity(y)) ||
                   x.ApproximateEquals(y);
        }

        // https://learn.microsoft.com/en-us/dotnet/api/system.double.isfinite
        // https://learn.microsoft.com/en-us/dotnet/api/system.double.isnan
        // https://learn.microsoft.com/en-us/dotnet/api/system.double.isinfinity
        internal static bool IsFinite(this double value)
        {
            return !double.IsNaN(value) && !double.IsInfinity(value);
        }
    }
}
