/*
 * Extension helpers that set an icon's foreground or a vector icon's stroke brush. A null brush
 * clears the local value, so the property falls back to style, inheritance or its default rather
 * than holding null.
 */
using Microsoft.UI.Xaml.Media;

namespace C1.WinUI.Core
{
    internal static class C1IconEx
    {
        public static Brush GetForeground(this C1Icon icon)
        {
            return icon.Foreground;
        }

        public static void SetForeground(this C1Icon icon, Brush brush)
        {
            if (brush != null)
            {
                icon.Foreground = brush;
            }
            else
            {
                icon.ClearValue(global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty);
            }
        }

        public static void SetStrokeColor(this C1VectorIcon icon, Brush brush)
        {
            if (brush != null)
            {
                icon.StrokeBrush = brush;
            }
            else
            {
                icon.ClearValue(C1VectorIcon.StrokeBrushProperty);
            }
        }
    }
}
