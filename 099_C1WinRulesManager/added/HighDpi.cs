using System.Drawing;
using C1.Framework;

namespace C1.Util
{
    /// <summary>
    /// The DPI scaling helper by the name the rules manager's view elements use (C1.Util.HighDpi); it scales
    /// as <see cref="C1.Win.RulesManager.Util.HighDpi"/>.
    /// </summary>
    internal static class HighDpi
    {
        internal static float ScaleFactor => C1.Win.RulesManager.Util.HighDpi.ScaleFactor;
        internal static int Scale(int n) => C1.Win.RulesManager.Util.HighDpi.Scale(n);
        internal static int Scale(float n) => C1.Win.RulesManager.Util.HighDpi.Scale(n);
        internal static Size Scale(int w, int h) => C1.Win.RulesManager.Util.HighDpi.Scale(w, h);
        internal static Size Scale(Size size) => C1.Win.RulesManager.Util.HighDpi.Scale(size);
        internal static Thickness Scale(Thickness padding) => C1.Win.RulesManager.Util.HighDpi.Scale(padding);
        internal static Size GetSize(int size) => C1.Win.RulesManager.Util.HighDpi.GetSize(size);
    }
}
