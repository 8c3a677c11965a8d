// DpiHelper (namespace C1.Win.Util) is in no part of this assembly: the combo box's list scales its
// style measures with it. Internal, so each assembly keeps its own (as 066_C1WinAccordion does).
using System;
using C1.Framework;

namespace C1.Win.Util
{
    /// <summary>Scales style measures from 96 DPI to a device DPI.</summary>
    internal static class DpiHelper
    {
        public static Thickness ScaleToDPI(Thickness t, int dpi) =>
            dpi == 96 ? t : new Thickness(Scale(t.Left, dpi), Scale(t.Top, dpi), Scale(t.Right, dpi), Scale(t.Bottom, dpi));

        public static void ScaleToDPI(Style s, int dpi)
        {
            if (s == null || dpi == 96) return;
            s.Padding = ScaleToDPI(s.Padding, dpi);
            s.Margins = ScaleToDPI(s.Margins, dpi);
            s.Border = ScaleToDPI(s.Border, dpi);
        }

        private static int Scale(int v, int dpi) => (int)Math.Round(v * dpi / 96.0);
    }
}
