/*
 * Extension helpers that pack a WPF Color into a 32-bit ARGB integer, unpack such an integer back
 * into a Color, and turn the chart's _Point into a WPF Point.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using C1.Chart;

namespace BELVIVAN.Chart.Extended
{
    internal static class Tools
    {
        public static int ToArgb(this Color clr)
        {
            return (clr.A << 24) | (clr.R << 16) | (clr.G << 8) | (clr.B << 0);
        }

        public static Color FromArgb(this int clr)
        {
            // On little-endian hardware bytes[3] holds alpha and bytes[0] blue, so this reverses
            // the packing done by ToArgb.
            var bytes = BitConverter.GetBytes(clr);
            return Color.FromArgb(bytes[3], bytes[2], bytes[1], bytes[0]);
        }

        public static Point ToPoint(this _Point pt)
        {
            return new Point(pt.X, pt.Y);
        }
    }
}
