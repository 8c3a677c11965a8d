// DpiHelper (namespace C1.Win.Util) is in no part: the input editors, the pickers and the accordion scale
// their style measures and sizes with it. Internal; written once here for the three of them.
using System;
using System.Drawing;
using C1.Framework;

namespace C1.Win.Util
{
    /// <summary>Scales style measures from 96 DPI to a device DPI.</summary>
    internal static partial class DpiHelper
    {
        private static int s_systemDpi;

        /// <summary>The DPI of the screen.</summary>
        public static int SystemDpi
        {
            get
            {
                if (s_systemDpi == 0)
                    using (var g = Graphics.FromHwnd(IntPtr.Zero))
                        s_systemDpi = (int)Math.Round(g.DpiY);
                return s_systemDpi;
            }
        }

        public static Thickness ScaleToDPI(Thickness t, int dpi) =>
            dpi == 96 ? t : new Thickness(ScaleToDPI(t.Left, dpi), ScaleToDPI(t.Top, dpi), ScaleToDPI(t.Right, dpi), ScaleToDPI(t.Bottom, dpi));

        public static void ScaleToDPI(this Style s, int dpi)
        {
            if (s == null || dpi == 96) return;
            s.Padding = ScaleToDPI(s.Padding, dpi);
            s.Margins = ScaleToDPI(s.Margins, dpi);
            s.Border = ScaleToDPI(s.Border, dpi);
        }

        public static int ScaleToDPI(this int v, int dpi) => (int)Math.Round(v * dpi / 96.0);
    }
}
