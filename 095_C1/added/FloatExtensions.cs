// The float comparisons the document files call as FC (no part holds them): the ones BlockMap calls; the rest,
// called by the model files not yet built, are in Infra.cs. Files name the class three ways: FC itself (C1Page,
// RenderFragment, C1FoundPageRange), an alias FC of C1.Win.Document.FC (Components, C1Graphics) and an alias FC
// of C1.Win.Document.FloatExtensions (BlockMap, DocumentObject, the dictionary...). Inside namespace
// C1.Win.Document the class FC is found before a file's alias, so every call lands in FC; FloatExtensions is
// kept, empty, only so that alias resolves.
using System;

namespace C1.Win.Document
{
    /// <summary>
    /// Comparisons of layout coordinates with a tolerance, so values that differ only by rounding count as equal.
    /// </summary>
    internal static partial class FC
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

    /// <summary>The name some files alias as FC; their calls bind to <see cref="FC"/> (see the top of this file).</summary>
    internal static class FloatExtensions
    {
    }
}
