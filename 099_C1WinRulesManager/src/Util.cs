/*
 * Shared helpers for layout and drawing. They split a ContentAlignment into separate vertical and
 * horizontal Alignment values, scale pixel sizes by the display DPI, grow a Size by a style's
 * padding, margins and border, and mix two colors. HighDpi reads the screen DPI once, on first
 * use, and every Scale overload funnels into the same rounding rule, so sizes, thicknesses and
 * single values scale consistently.
 */
using System;
using System.Drawing;

namespace C1.Win.RulesManager
{
    using C1.Framework;

    internal static class Util
    {
        /// <summary>
        /// Takes the row of the nine-way alignment: top gives Near, middle Center, bottom Far; any
        /// other value, such as a combination of flags, falls through to Near.
        /// </summary>
        public static Alignment ContentToVerticalAlignment(ContentAlignment alignment)
        {
            switch (alignment)
            {
                case ContentAlignment.TopLeft:
                case ContentAlignment.TopCenter:
                case ContentAlignment.TopRight:
                    return Alignment.Near;
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    return Alignment.Center;
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    return Alignment.Far;
            }
            return Alignment.Near;
        }
        /// <summary>
        /// Takes the column instead: left gives Near, center Center, right Far, and anything else
        /// Near.
        /// </summary>
        public static Alignment ContentToHorizontalAlignment(ContentAlignment alignment)
        {
            switch (alignment)
            {
                case ContentAlignment.TopLeft:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.BottomLeft:
                    return Alignment.Near;
                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    return Alignment.Center;
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    return Alignment.Far;
            }
            return Alignment.Near;
        }

        public static class HighDpi
        {
            /// <summary>
            /// Runs once before the first use of HighDpi, so the factor is fixed for the process;
            /// the computed value replaces the 1f set by the initializer.
            /// </summary>
            static HighDpi()
            {
                var hDC = C1.Util.Win.Win32.CreateIC("DISPLAY", IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
                int logicalScreenHeight = C1.Util.Win.Win32.GetDeviceCaps(hDC, (int)C1.Util.Win.DeviceCap.LOGPIXELSX);
                int physicalScreenHeight = C1.Util.Win.Win32.GetDeviceCaps(hDC, (int)C1.Util.Win.DeviceCap.LOGPIXELSY);
                C1.Util.Win.Win32.DeleteDC(hDC);
                // Averages the horizontal and vertical DPI and divides by the 96 DPI baseline: 144
                // and 144 give 288 / 192 = 1.5.
                ScaleFactor = (logicalScreenHeight + physicalScreenHeight) / (96f + 96f);
            }
            
            public static float ScaleFactor { get; private set; } = 1f;

            /// <summary>
            /// Rounds away from zero by adding 0.4995 before the truncating cast, so a result must
            /// pass the half slightly to round up: at factor 1.5, n = 3 gives 4.9995, which becomes
            /// 4, and n = -5 gives -7.9995, which becomes -7.
            /// </summary>
            internal static int Scale(int n) => (int)(ScaleFactor * n + (n > 0 ? +.4995f : -.4995f));
            internal static int Scale(float n) => (int)(ScaleFactor * n + (n > 0 ? +.4995f : -.4995f));
            internal static Size Scale(int w, int h) => new Size(Scale(w), Scale(h));
            internal static Size Scale(Size size) => Scale(size.Width, size.Height);
            internal static Thickness Scale(int left, int top, int right, int bottom) => new Thickness(Scale(left), Scale(top), Scale(right), Scale(bottom));
            internal static Thickness Scale(Thickness padding) => Scale(padding.Left, padding.Top, padding.Right, padding.Bottom);
            internal static Size GetSize(int size) => Scale(size, size);
        }

        /// <summary>
        /// Adds the padding, margins and border sizes in both directions; a null style returns the
        /// size unchanged, and the caller's Size is untouched because Size is a value type.
        /// </summary>
        public static Size Inflate(this Size size, Style style)
        {
            var result = size;
            if (style != null)
            {
                result.Width += style.Padding.Width + style.Margins.Width + style.Border.Width;
                result.Height += style.Padding.Height + style.Margins.Height + style.Border.Height;
            }
            return result;
        }

        /// <summary>
        /// k is the weight of c2, so 0 gives c1 and 1 gives c2; alpha is ignored except when both
        /// colors are fully transparent, and otherwise the result is opaque. Each channel part is
        /// truncated separately, so 255 and 0 at 0.5 give 127 + 0 = 127. A k outside 0 to 1 can
        /// push a channel out of 0–255, which Color.FromArgb rejects with an exception.
        /// </summary>
        public static Color BlendColor(Color c1, Color c2, float k = 0.5f)
        {
            if (c1.A == 0 && c2.A == 0) return Color.Transparent;

            var r = (int)(c1.R * (1 - k)) + (int)(c2.R * k);
            var g = (int)(c1.G * (1 - k)) + (int)(c2.G * k);
            var b = (int)(c1.B * (1 - k)) + (int)(c2.B * k);
            return Color.FromArgb(255, r, g, b);
        }
    }
}
