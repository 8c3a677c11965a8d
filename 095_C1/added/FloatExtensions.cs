// The float comparisons the document files alias as FC (no part holds them): the ones BlockMap calls; the rest,
// called by the model files not yet built, are in Infra.cs.
using System;

namespace C1.Win.Document
{
    /// <summary>
    /// Comparisons of layout coordinates with a tolerance, so values that differ only by rounding count as equal.
    /// </summary>
    internal static partial class FloatExtensions
    {
        internal const double Epsilon = 0.001;

        public static bool EQ(double a, double b) { return Math.Abs(a - b) < Epsilon; }
        public static bool L(double a, double b) { return a < b && !EQ(a, b); }
        public static bool G(double a, double b) { return a > b && !EQ(a, b); }

        /// <summary>Whether the span [start1, end1] overlaps the span [start2, end2] by more than the tolerance.</summary>
        public static bool AreIntersecting(double start1, double end1, double start2, double end2)
        {
            return L(start1, end2) && G(end1, start2);
        }
    }
}
