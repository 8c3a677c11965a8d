using System;

namespace C1.Blazor.Core
{
    /// <summary>
    ///  Likely differences in double calculations in different platforms.
    ///  Adding this extension methods tro comparing double
    /// </summary>
    internal static class DoubleEx
    {
        /// <summary>
        /// An absolute tolerance, so 1000.0005 equals 1000, and 0.0005 equals 0 as well.
        /// </summary>
        public const double Epsilon = 0.001;

        /// <summary>
        /// NaN never passes, and ∞ - ∞ is NaN, which is why infinities are checked first below.
        /// </summary>
        public static bool ApproximateEquals(this double src, double dest) =>
            Math.Abs(src - dest) <= Epsilon;

        /// <summary>
        /// Custom comparison is required because "NaN == NaN" never passes. 
        /// In addition, safes to call this method for non-double values. 
        /// For example, for gradien brushes, which value is NaN.
        /// </summary>
        public static bool EqualsOrBothNanOrInfinity(double x, double y)
        {
            if (double.IsNaN(x) && double.IsNaN(y))
                return true;
            if (double.IsPositiveInfinity(x) && double.IsPositiveInfinity(y))
                return true;
            if (double.IsNegativeInfinity(x) && double.IsNegativeInfinity(y))
                return true;

            // A mix of NaN or infinity with a finite value falls through here and returns false.
            return x.ApproximateEquals(y);
        }

        internal static bool IsFinite(this double value) => !double.IsNaN(value) && !double.IsInfinity(value);
    }
}
