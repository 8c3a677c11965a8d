/*
 * Extension helpers over C1Style: merging several styles into a new one, and reading or setting
 * colors, border and padding under brush-style names.
 */
using System;
using System.Linq;

namespace C1.Blazor.Core
{
    internal static class StyleEx
    {
        /// <summary>
        /// Merges from last to first into a fresh C1Style. For Cascade(a, b, c), Merge sees c, then
        /// b, then a; which value wins depends on C1Style.Merge. The inputs are not modified here.
        /// </summary>
        public static C1Style Cascade(this C1Style style, params C1Style[] styles)
        {
            var result = new C1Style();
            foreach (var mergeStyle in new C1Style[] { style }.Concat(styles).Reverse())
            {
                result.Merge(mergeStyle);
            }
            return result;
        }

        /// <summary>
        /// Background maps to BackgroundColor and Foreground to Color. In the setters below,
        /// BorderBrush maps to BorderColor and BorderThickness to BorderWidth.
        /// </summary>
        public static C1Color GetBackground(this C1Style style)
        {
            return style.BackgroundColor;
        }

        public static C1Color GetForeground(this C1Style style)
        {
            return style.Color;
        }

        public static void SetBackground(this C1Style style, C1Color brush)
        {
            style.BackgroundColor = brush;
        }

        public static void SetForeground(this C1Style style, C1Color brush)
        {
            style.Color = brush;
        }

        public static void SetBorderBrush(this C1Style style, C1Color brush)
        {
            style.BorderColor = brush;
        }

        public static void SetBorderThickness(this C1Style style, C1Thickness thickness)
        {
            style.BorderWidth = thickness;
        }

        public static void SetPadding(this C1Style style, C1Thickness padding)
        {
            style.Padding = padding;
        }
    }
}
