/*
 * Converts System.Drawing SizeF values, plain or nullable, into WPF Size values, copying width and
 * height; a null input gives a null result.
 */
using System.Runtime.CompilerServices;
using System.Windows;

namespace GrapeCity.Documents.Drawing
{
    internal static class SizeFExt
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Size ToC1Size(this System.Drawing.SizeF size)
        {
            return new Size(size.Width, size.Height);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Size? ToC1Size(this System.Drawing.SizeF? size)
        {
            return size.HasValue ? size.Value.ToC1Size() : null;
        }
    }
}
