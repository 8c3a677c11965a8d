// Written from its callers (the chart colors its series by its ColorGeneration): the colors of each palette.
using System.Windows.Media;

namespace BELVIVAN.C1Chart
{
    static class Palette
    {
        // The Office 2007 theme's six accents.
        static readonly Color[] _office2007 =
        {
            Color.FromRgb(0x4f, 0x81, 0xbd), Color.FromRgb(0xc0, 0x50, 0x4d), Color.FromRgb(0x9b, 0xbb, 0x59),
            Color.FromRgb(0x80, 0x64, 0xa2), Color.FromRgb(0x4b, 0xac, 0xc6), Color.FromRgb(0xf7, 0x96, 0x46),
        };

        static readonly Color[] _standard =
        {
            Colors.Blue, Colors.Red, Colors.Green, Colors.Orange, Colors.Purple, Colors.Teal, Colors.Brown, Colors.Magenta,
        };

        /// <summary>Gets the color of the series at an index.</summary>
        public static Color GetColor(ColorGeneration palette, int index)
        {
            if (index < 0) index = 0;
            switch (palette)
            {
                case ColorGeneration.Office2007:
                case ColorGeneration.Office:
                    return _office2007[index % _office2007.Length];
                case ColorGeneration.Standard:
                    return _standard[index % _standard.Length];
                case ColorGeneration.GrayScale:
                    var g = (byte)(0x30 + (index * 0x28) % 0xa0);
                    return Color.FromRgb(g, g, g);
                case ColorGeneration.DarkRainbow:
                    return FromHue(index * 360.0 / 7, 0.85, 0.55);
                default:
                    // The other palettes: hues a golden angle apart, each palette starting at its own hue.
                    return FromHue((int)palette * 47 + index * 137.5, 0.6, 0.8);
            }
        }

        /// <summary>Gets a brush of the series' color.</summary>
        public static Brush GetBrush(ColorGeneration palette, int index)
        {
            var brush = new SolidColorBrush(GetColor(palette, index));
            brush.Freeze();
            return brush;
        }

        // HSV to RGB.
        static Color FromHue(double hue, double saturation, double value)
        {
            hue = ((hue % 360) + 360) % 360;
            double c = value * saturation;
            double x = c * (1 - System.Math.Abs((hue / 60) % 2 - 1));
            double m = value - c;
            double r, g, b;
            if (hue < 60) { r = c; g = x; b = 0; }
            else if (hue < 120) { r = x; g = c; b = 0; }
            else if (hue < 180) { r = 0; g = c; b = x; }
            else if (hue < 240) { r = 0; g = x; b = c; }
            else if (hue < 300) { r = x; g = 0; b = c; }
            else { r = c; g = 0; b = x; }
            return Color.FromRgb((byte)((r + m) * 255), (byte)((g + m) * 255), (byte)((b + m) * 255));
        }
    }
}
