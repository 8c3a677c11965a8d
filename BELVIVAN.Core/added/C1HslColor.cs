// Written from its callers (the colour picker, 231): no part holds this class. A colour in hue, saturation and
// luminance, each a fraction from 0 to 1; converted to RGB by ColorEx.FromHSL.
using System;
using System.Windows.Media;

namespace BELVIVAN.Core
{
    /// <summary>
    /// Represents a color by its hue, saturation and luminance, each from 0 to 1.
    /// </summary>
    public struct C1HslColor : IEquatable<C1HslColor>
    {
        public C1HslColor(float hue, float saturation, float luminance)
        {
            Hue = hue;
            Saturation = saturation;
            Luminance = luminance;
        }

        /// <summary>
        /// Converts an RGB color; a grey gets hue 0 and saturation 0. The alpha channel is not kept.
        /// </summary>
        public C1HslColor(Color color)
        {
            float r = color.R / 255f;
            float g = color.G / 255f;
            float b = color.B / 255f;
            float max = Math.Max(r, Math.Max(g, b));
            float min = Math.Min(r, Math.Min(g, b));
            float delta = max - min;

            Luminance = (max + min) / 2;
            if (delta == 0)
            {
                Hue = 0;
                Saturation = 0;
                return;
            }
            Saturation = Luminance <= 0.5f ? delta / (max + min) : delta / (2 - max - min);

            float hue;
            if (max == r)
                hue = (g - b) / delta + (g < b ? 6 : 0);
            else if (max == g)
                hue = (b - r) / delta + 2;
            else
                hue = (r - g) / delta + 4;
            Hue = hue / 6;
        }

        public float Hue { get; set; }

        public float Saturation { get; set; }

        public float Luminance { get; set; }

        /// <summary>
        /// A positive percent moves the luminance toward white by that share of what is left, a negative one
        /// toward black by that share of the luminance: luminance 0.4 with 50 gives 0.7, with -50 gives 0.2.
        /// </summary>
        public C1HslColor Lighter(int percent)
        {
            float luminance = Luminance;
            if (percent < 0)
                luminance += luminance * percent * 0.01f;
            else
                luminance += (1 - luminance) * percent * 0.01f;
            return new C1HslColor(Hue, Saturation, luminance);
        }

        /// <summary>
        /// Gets the opaque RGB color.
        /// </summary>
        public Color ToColor()
        {
            return ToColor(Hue, Saturation, Luminance, 255);
        }

        /// <summary>
        /// Gets the RGB color with the given alpha.
        /// </summary>
        public Color ToColor(byte alpha)
        {
            return ToColor(Hue, Saturation, Luminance, alpha);
        }

        /// <summary>
        /// Gets the opaque RGB color of a hue, saturation and luminance, each from 0 to 1.
        /// </summary>
        public static Color ToColor(float hue, float saturation, float luminance)
        {
            return ToColor(hue, saturation, luminance, 255);
        }

        private static Color ToColor(float hue, float saturation, float luminance, byte alpha)
        {
            double r, g, b;
            ColorEx.FromHSL(hue, saturation, luminance, out r, out g, out b);
            return Color.FromArgb(alpha, ToByte(r), ToByte(g), ToByte(b));
        }

        private static byte ToByte(double value)
        {
            return (byte)Math.Round(Math.Max(0, Math.Min(1, value)) * 255);
        }

        public bool Equals(C1HslColor other)
        {
            return Hue.Equals(other.Hue) && Saturation.Equals(other.Saturation) && Luminance.Equals(other.Luminance);
        }

        public override bool Equals(object obj)
        {
            return obj is C1HslColor && Equals((C1HslColor)obj);
        }

        public override int GetHashCode()
        {
            return Hue.GetHashCode() ^ (Saturation.GetHashCode() * 397) ^ (Luminance.GetHashCode() * 7919);
        }
    }
}
