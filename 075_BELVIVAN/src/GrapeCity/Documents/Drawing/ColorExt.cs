/*
 * Converts colors between System.Drawing and System.Windows.Media in both directions, keeping the
 * alpha, red, green and blue bytes as they are.
 */
using System.Runtime.CompilerServices;

namespace GrapeCity.Documents.Drawing
{
    internal static class ColorExt
    {
        /// <summary>
        /// Inverse of ToC1Color, but not declared as an extension method, so it must be called as
        /// ColorExt.FromC1Color.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static System.Drawing.Color FromC1Color(System.Windows.Media.Color color)
        {
            return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static System.Windows.Media.Color ToC1Color(this System.Drawing.Color color)
        {
            return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
        }
        /// <summary>
        /// A null input yields null; otherwise the value goes through ToC1Color.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static System.Windows.Media.Color? ToC1Rect(this System.Drawing.Color? color)
        {
            return color.HasValue ? color.Value.ToC1Color() : null;
        }
    }
}
