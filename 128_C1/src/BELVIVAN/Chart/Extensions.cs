/*
 * Packs WPF colors into 32-bit ARGB integers and back, and reads an axis's current minimum and
 * maximum through IAxis.
 */
using C1.Chart;
using SmartAssembly.Attributes;
using System;
using System.Windows.Media;

namespace BELVIVAN.Chart
{
    [DoNotObfuscateType]
    internal static class Extensions
    {
        public static int ToArgb(this Color clr)
        {
            // Alpha fills the top byte and blue the lowest, so 255,16,32,48 gives 0xFF102030.
            return clr.A << 24 | clr.R << 16 | clr.G << 8 | clr.B;
        }

        public static Color FromArgb(this int clr)
        {
            var b = BitConverter.GetBytes(clr);
            // On little-endian machines b[3] is alpha and b[0] blue, reversing ToArgb.
            return Color.FromArgb(b[3], b[2], b[1], b[0]);
        }

        public static double GetMin(this Axis axis)
        {
            return ((IAxis)axis).GetMin();
        }

        public static double GetMax(this Axis axis)
        {
            return ((IAxis)axis).GetMax();
        }
    }
}
