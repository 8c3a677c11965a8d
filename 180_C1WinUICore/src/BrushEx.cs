/*
 * Brush helpers for controls. They adjust alpha, turn a brush into a hex string or a single color,
 * blend solid colors, and pick the first non-default brush from a prioritised list. Solid brushes
 * go through the color helpers in ColorEx, while other brush kinds get a fallback such as Opacity
 * or the first gradient stop.
 */
using Microsoft.UI;
using Microsoft.UI.Xaml.Media;
using System;
using System.Linq;

namespace C1.WinUI.Core
{
    /// <summary>
    /// Extensions methods for <see cref="Brush"/> class.
    /// </summary>
    internal static class BrushEx
    {
        /// <summary>
        /// Method to return brush with specified alpha.
        /// </summary>
        /// <param name="brush">Brush to change the alpha of.</param>
        /// <param name="a">Desired alpha.</param>
        /// <returns>Brush with proper alpha.</returns>
        public static Brush WithAlpha(this Brush brush, byte a)
        {
            // A solid brush is rebuilt from its color with the alpha replaced. Any other brush is
            // changed in place through Opacity, for example a = 128 gives 128 / 255 ≈ 0.502.
            if (brush is SolidColorBrush solid)
            {
                return solid.Color.WithAlpha(a).ToSolidBrush();
            }
            brush.Opacity = a / 255.0;
            return brush;
        }

        #region Color info properties
        internal static Brush Transparent = new SolidColorBrush(Colors.Transparent);
        /// <summary>
        /// Default is null, so IsDefaultBrush in effect only checks for null.
        /// </summary>
        internal static Brush Default = null;
        internal static Brush LightGray = new SolidColorBrush(Colors.LightGray);
        internal static Brush DarkGray = new SolidColorBrush(Colors.DarkGray);
        internal static Brush White = new SolidColorBrush(Colors.White);
        internal static Brush Black = new SolidColorBrush(Colors.Black);
        internal static bool IsDefaultBrush(Brush brush)
        {
            return (brush == null || brush == Default);
        }

        #endregion Color predefined brushes

        #region Hex string from brush
        public static string ToHexString(this Brush brush, bool includeAlpha = true)
        {
            if (brush is SolidColorBrush solid)
            {
                return solid.Color.ToHexString(includeAlpha);
            }
            else if (brush is LinearGradientBrush grad && grad.GradientStops.Count > 0)
            {
                // Uses the first stop in collection order, not the stop with the lowest offset.
                return grad.GradientStops.First().Color.ToHexString(includeAlpha);
            }
            // Any other brush kind, and a gradient with no stops, returns this fixed string.
            return "#00000000";
        }
        #endregion

        #region Helper method for multi-level brush determination
        /// <summary>
        /// The delegates run in order and the loop stops at the first non-null brush, so later
        /// delegates are never called. For example, Cascade(() =&gt; null, () =&gt; White, () =&gt;
        /// Black) calls two of them and returns White.
        /// </summary>
        internal static Brush Cascade(params Func<Brush>[] colors)
        {
            foreach (var colorFunc in colors)
            {
                var color = colorFunc();
                if (!IsDefaultBrush(color))
                {
                    return color;
                }
            }
            return BrushEx.Default;
        }
        #endregion 
        /// <summary>
        /// Both brushes must be SolidColorBrush: the as casts give null for any other kind, and the
        /// next line reads Color from them.
        /// </summary>
        public static Brush Blend(this Brush color, Brush backgroundColor, double amount)
        {
            var o = color as SolidColorBrush;
            var background = backgroundColor as SolidColorBrush;
            return o.Color.Blend(background.Color, amount).ToSolidBrush();
        }
        /// <summary>
        /// Opacity is folded into the alpha and replaces the color's own alpha. For example,
        /// Opacity 0.5 gives (byte)127.5 = 127.
        /// </summary>
        public static Windows.UI.Color? GetSolidColor(this Brush brush)
        {
            if (brush is SolidColorBrush solidBrush)
            {
                if (solidBrush.Opacity == 1.0)
                {
                    return solidBrush.Color;
                }
                else
                {
                    var scb = solidBrush.Color;
                    return ColorEx.FromArgb((byte)(brush.Opacity * 255), scb.R, scb.G, scb.B);
                }
            }
            return ColorEx.Default;
        }


    }

}
