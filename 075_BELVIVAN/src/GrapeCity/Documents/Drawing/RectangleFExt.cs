/*
 * Converts System.Drawing RectangleF values, plain or nullable, into WPF Rect values by copying X,
 * Y, Width and Height; a null input gives null.
 */
using System.Runtime.CompilerServices;
using System.Windows;

namespace GrapeCity.Documents.Drawing
{
    internal static class RectangleFExt
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Rect ToC1Rect(this System.Drawing.RectangleF rect)
        {
            return new Rect(rect.X, rect.Y, rect.Width, rect.Height);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Rect? ToC1Rect(this System.Drawing.RectangleF? rect)
        {
            return rect.HasValue ? rect.Value.ToC1Rect() : null;
        }
    }
}
