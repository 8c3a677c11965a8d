/*
 * Mutable ARGB color with byte channels that packs into and out of a 32-bit integer and blends two
 * colors linearly.
 */
namespace C1.Chart
{
    internal class _Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public _Color() { }

        /// <summary>
        /// The default alpha of 255 is fully opaque.
        /// </summary>
        public _Color(byte r, byte g, byte b, byte a = 255)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        /// <summary>
        /// Unpacks the layout ToArgb packs: alpha in the top byte, then red, green and blue.
        /// </summary>
        public _Color(int clr)
        {
            R = (byte)((clr >> 16) & 0xff);
            G = (byte)((clr >> 8) & 0xff);
            B = (byte)((clr >> 0) & 0xff);
            A = (byte)((clr >> 24) & 0xff);
        }

        public int ToArgb()
        {
            return B + (G << 8) + (R << 16) + (A << 24);
        }

        public static _Color Interpolate(_Color clr1, _Color clr2, double pos)
        {
            var a = clr1.A + (clr2.A - clr1.A) * pos;
            var r = clr1.R + (clr2.R - clr1.R) * pos;
            var g = clr1.G + (clr2.G - clr1.G) * pos;
            var b = clr1.B + (clr2.B - clr1.B) * pos;
            // Each channel is blended on its own, and the cast to byte truncates, so blending 0 to
            // 255 at 0.5 gives 127.
            return new _Color((byte)r, (byte)g, (byte)b, (byte)a);
        }
    }
}
