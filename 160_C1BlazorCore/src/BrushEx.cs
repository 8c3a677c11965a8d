/*
 * Color helpers over C1Color: named color fields, a null-aware check for an unset brush, a
 * fallback chain, and thin wrappers over ColorEx for alpha and blending.
 */
using System;

namespace C1.Blazor.Core
{
    internal static class BrushEx
    {
        internal static C1Color Transparent = C1Color.Transparent;
        internal static C1Color Default = null;
        internal static C1Color LightGray = C1Color.LightGray;
        internal static C1Color DarkGray = C1Color.DarkGray;
        internal static C1Color White = C1Color.White;
        internal static C1Color Black = C1Color.Black;

        public static C1Color WithAlpha(this C1Color brush, byte a)
        {
            return ColorEx.WithAlpha(brush, a);
        }

        internal static bool IsDefaultBrush(C1Color brush)
        {
            return brush == null || brush == Default;
        }

        /// <summary>
        /// Suppliers run lazily in order, and the first non-default color is returned. For example,
        /// with Cascade(() =&gt; null, () =&gt; White, () =&gt; Black), the first gives null and is
        /// skipped, White is returned, and the third is never called. When every supplier gives
        /// null, the result is Default.
        /// </summary>
        internal static C1Color Cascade(params System.Func<C1Color>[] colors)
        {
            foreach (var func in colors)
            {
                var color = func();
                if (!IsDefaultBrush(color))
                {
                    return color;
                }
            }
            return Default;
        }

        public static C1Color Blend(this C1Color color, C1Color backgroundColor, double amount)
        {
            return ColorEx.Blend(color, backgroundColor, amount);
        }

        public static C1Color GetSolidColor(this C1Color brush)
        {
            return brush;
        }
    }
}
