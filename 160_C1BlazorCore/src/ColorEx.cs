/*
 * Color helpers for C1Color: a null sentinel for "no color", fallback selection, alpha scaling,
 * hex output, two-color blending, HSV and HSL conversion, and parsing of hex, rgb[a] and hsl[a]
 * strings. TryParse feeds Parse and uses FromHSL for the hsl form, which in turn samples
 * GetColorComponent per channel. The blend methods read channels through GetArgb and build results
 * with FromArgb. Channels are bytes, while the HSV and HSL routines work in fractions from 0 to 1.
 */
using System;
using System.Globalization;
using System.Linq;

namespace C1.Blazor.Core
{
    using Color = C1.Blazor.Core.C1Color;

    internal static class ColorEx
    {
        /// <summary>
        /// Compares against Default, the null sentinel, so an unset color counts as default.
        /// </summary>
        public static bool IsDefaultColor(Color color) =>
            color == Default;
        /// <summary>
        /// Calls the delegates in order and returns the first result that is not Default, so later
        /// fallbacks are never evaluated; with no delegates, or all returning Default, the result
        /// is Default. Example: Cascade(() =&gt; null, () =&gt; Black) returns Black.
        /// </summary>
        internal static Color Cascade(params Func<Color>[] colors)
        {
            foreach (var color in colors)
            {
                var candidate = color();
                if (!IsDefaultColor(candidate))
                    return candidate;
            }
            return Default;
        }
        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return Color.FromArgb(a, r, g, b);
        }
        public static void GetArgb(Color color, out byte a, out byte r, out byte g, out byte b)
        {
            a = color.A;
            r = color.R;
            g = color.G;
            b = color.B;
        }
        /// <summary>
        /// Scales the existing alpha instead of replacing it: new alpha = cA * (a / 255), truncated
        /// by the byte cast. An opaque color with a = 128 gets 128; a color already at alpha 128
        /// with a = 128 gets 64 (64.25 truncated).
        /// </summary>
        public static Color WithAlpha(this Color color, byte a)
        {
            var v = a / 255.0;
            byte cA, cR, cG, cB;
            GetArgb(color, out cA, out cR, out cG, out cB);
            return FromArgb((byte)(cA / 255.0 * v * 255.0), cR, cG, cB);
        }
        public static string ToHexString(this Color color, bool includeAlpha = true)
        {
            byte a, r, g, b;
            GetArgb(color, out a, out r, out g, out b);
            // Format item 0 is the alpha, so leaving it out gives six digits: opaque red is
            // "#FFFF0000" with alpha and "#FF0000" without.
            return String.Format(includeAlpha ? "#{0:X2}{1:X2}{2:X2}{3:X2}" : "#{1:X2}{2:X2}{3:X2}", a, r, g, b);
        }
        public static Color Blend(this Color color, Color backgroundColor, double amount)
        {
            byte r, g, b, a;
            // GetArgb fills its outputs in A, R, G, B order, so here r holds alpha, g red, b green
            // and a blue; the mix below therefore takes red from g, green from b and blue from a.
            GetArgb(color, out r, out g, out b, out a);

            byte r2, g2, b2, a2;
            GetArgb(backgroundColor, out r2, out g2, out b2, out a2);

            // Linear mix where amount 1 keeps the color and 0 keeps the background; amount 0.5
            // with red 200 over red 100 gives 150. Both alphas are ignored and the result is
            // opaque.
            var r3 = (byte)((g * amount) + (g2 * (1 - amount)));
            var g3 = (byte)((b * amount) + (b2 * (1 - amount)));
            var b3 = (byte)((a * amount) + (a2 * (1 - amount)));

            return FromArgb(255, r3, g3, b3);
        }
        public static Color BlendWithAlpha(this Color color, Color backgroundColor)
        {
            // A null background leaves the color unchanged; a fully transparent color yields the
            // background, and a fully transparent background yields the color.
            if (backgroundColor == null)
                return color;
            Color bc = backgroundColor;

            if (color.A == 0)
                return bc;
            if (bc.A == 0)
                return color;

            byte lr, lg, lb, la;
            // As in Blend, the outputs arrive as A, R, G, B, so lr and br are the alphas and opR
            // and bgR are their fractions from 0 to 1.
            GetArgb(color, out lr, out lg, out lb, out la);
            byte br, bg, bb, ba;
            GetArgb(bc, out br, out bg, out bb, out ba);
            var opR = lr / 255D;
            var bgR = br / 255D;

            // Translucent color over an opaque background: each channel moves from the background
            // toward the color by opR, and the result is opaque. Example: opR 0.5 with red 255
            // over red 0 gives 127.5, rounded to 128.
            if (opR < 1.0 && bgR == 1.0)
            {
                // Result = α • F + (1 - α) • B
                var r = (opR * (lg - bg)) + bg;
                var g = (opR * (lb - bb)) + bb;
                var b = (opR * (la - ba)) + ba;

                return ColorEx.FromArgb(255, (byte)Math.Round(r), (byte)Math.Round(g), (byte)Math.Round(b));
            }

            if (opR < 1.0 && bgR < 1.0)
            {
                // Both are translucent. For example, opR 0.5 and bgR 0.5 give a = 0.75, stored as
                // alpha 191 after rounding 191.25.
                var a = opR + (1 - opR) * bgR;
                var oneMinOpRTimesBgR = (1 - opR) * bgR;

                // Each layer's channel is weighted by its visible share and the sum is divided by
                // the combined alpha a below, giving non-premultiplied channel values.
                var r = (opR * lg) + (oneMinOpRTimesBgR * bg);
                var g = (opR * lb) + (oneMinOpRTimesBgR * bb);
                var b = (opR * la) + (oneMinOpRTimesBgR * ba);

                return ColorEx.FromArgb((byte)Math.Round(a * 255), (byte)Math.Round(r / a), (byte)Math.Round(g / a), (byte)Math.Round(b / a));
            }

            // Reached when the color is opaque (opR 1), since it then hides the background
            // completely.
            return color;
        }

        /// <summary>
        /// r,g,b values are from 0 to 1
        /// h = [0,360), s = [0,1], v = [0,1]
        ///		if s == 0, then h = -1 (undefined)
        /// </summary>
        public static void RGBtoHSV(float r, float g, float b, out float h, out float s, out float v)
        {
            // Example: r 1, g 0.5, b 0 gives max 1, min 0 and delta 1, so v 1 and s 1; red is the
            // max, so h = (0.5 - 0) / 1 = 0.5, scaled by 60 to 30 degrees.
            var min = Math.Min(r, Math.Min(g, b));
            var max = Math.Max(r, Math.Max(g, b));
            v = max;               // v
            var delta = max - min;

            if (max != 0)
                s = delta / max;   // s
            else
            {
                // r = g = b = 0        // s = 0, v is undefined
                s = 0;
                h = -1;
                return;
            }

            // The largest channel picks the sector base 0, 2 or 4, each unit worth 60 degrees; the
            // other two channels give the offset within it.
            if (r == max)
                h = (g - b) / delta;   // between yellow & magenta
            else if (g == max)
                h = 2 + (b - r) / delta;   // between cyan & yellow
            else
                h = 4 + (r - g) / delta;   // between magenta & cyan

            h *= 60;             // degrees

            // A negative offset in the red sector wraps into the 0..360 range.
            if (h < 0)
                h += 360;
        }

        /// <summary>
        /// r,g,b values are from 0 to 1
        /// h = [0,360), s = [0,1], v = [0,1]
        /// if s == 0, then h = -1 (undefined)
        /// </summary>
        public static void HSVtoRGB(out float r, out float g, out float b, float h, float s, float v)
        {
            if (s == 0)
            {
                // achromatic (grey)
                r = g = b = v;
                return;
            }

            // h is split into sector i and fraction f; p, q and t are the possible levels of the
            // non-dominant channels. Example h 30, s 1, v 1: i 0, f 0.5, p 0, t 0.5, giving r 1, g
            // 0.5, b 0, the reverse of the RGBtoHSV example.
            h /= 60f;          // sector 0 to 5
            var i = (int)Math.Floor(h);
            var f = h - i;     // fractional part of h

            var p = v * (1 - s);
            var q = v * (1 - s * f);
            var t = v * (1 - s * (1 - f));

            // Each sector gives v to its dominant channel; any i other than 0 to 4 takes the
            // default branch.
            switch (i)
            {
                case 0:
                    r = v;
                    g = t;
                    b = p;
                    break;

                case 1:
                    r = q;
                    g = v;
                    b = p;
                    break;

                case 2:
                    r = p;
                    g = v;
                    b = t;
                    break;

                case 3:
                    r = p;
                    g = q;
                    b = v;
                    break;

                case 4:
                    r = t;
                    g = p;
                    b = v;
                    break;

                default:        // case 5
                    r = v;
                    g = p;
                    b = q;
                    break;
            }
        }

        /// <summary>
        /// From https://html.spec.whatwg.org/multipage/canvas.html
        /// </summary>
        public static void FromHSL(double h, double s, double l, out double r, out double g, out double b)
        {
            // h is a fraction of a full turn (0 to 1), not degrees; TryParse divides by 360 before
            // calling. Lightness 0 gives black whatever h and s are.
            r = g = b = 0;
            if (l != 0)
            {
                if (s == 0)
                {
                    // achromatic color
                    r = g = b = l;
                }
                else
                {
                    double temp2 = 0;
                    // temp2 is the highest channel level and temp1 the lowest, and the channels
                    // sample the hue a third of a turn apart. Example h 0, s 1, l 0.5: temp2 1,
                    // temp1 0; red samples 1/3 and gets 1, green samples 0 and gets 0, blue
                    // samples 2/3 and gets 0, so pure red.
                    if (l < 0.5)
                        temp2 = l * (1d + s);
                    else
                        temp2 = l + s - l * s;
                    double temp1 = 2d * l - temp2;

                    r = GetColorComponent(temp1, temp2, h + 1d / 3d);
                    g = GetColorComponent(temp1, temp2, h);
                    b = GetColorComponent(temp1, temp2, h - 1d / 3d);
                }
            }
        }

        static double GetColorComponent(double temp1, double temp2, double temp3)
        {
            // Wraps the shifted hue back into 0..1 once, which covers the plus or minus 1/3
            // offsets from FromHSL when h lies within 0..1.
            if (temp3 < 0)
                temp3 += 1.0;
            else if (temp3 > 1)
                temp3 -= 1.0;

            // Piecewise ramp: rises from temp1 to temp2 over the first sixth, holds temp2 up to
            // one half, falls back to temp1 by two thirds, and stays at temp1 after that.
            if (temp3 < 1d / 6d)
                return temp1 + (temp2 - temp1) * 6d * temp3;
            else if (temp3 < 0.5)
                return temp2;
            else if (temp3 < 2d / 3d)
                return temp1 + ((temp2 - temp1) * ((2d / 3d) - temp3) * 6);
            return temp1;
        }

        public static int GetIntColor(object color)
        {
            // Any value other than a boxed int, null included, yields 0.
            int result = 0;
            if (color is int @int)
                result = @int;
            return result;
        }
        public static C1Color Parse(string text)
        {
            byte a, r, g, b;
            if (TryParse(text, out a, out r, out g, out b))
                return C1Color.FromArgb(a, r, g, b);

            // Unrecognised text, or malformed digits such as "#ggg", gives all-zero ARGB.
            return C1Color.FromArgb(0, 0, 0, 0);
        }
        public static bool TryParse(string c, out byte a, out byte r, out byte g, out byte b)
        {
            // The text must not be null, as ToLower is called on it first; lowering makes the
            // "rgb" and "hsl" prefixes and hex letters case-insensitive.
            c = c.ToLower();
            // The hex form needs '#' first and only hex digits after it; the length then picks the
            // layout.
            if (c.IndexOf("#") == 0 && c.Skip(1).All(Uri.IsHexDigit))
            {
                if (c.Length == 4) // #RGB
                {
                    a = 255;
                    // The short form doubles each digit: "#f0a" gives r 0xff (255), g 0x00 (0) and
                    // b 0xaa (170), with alpha 255.
                    r = byte.Parse(c.Substring(1, 1) + c.Substring(1, 1), NumberStyles.HexNumber);
                    g = byte.Parse(c.Substring(2, 1) + c.Substring(2, 1), NumberStyles.HexNumber);
                    b = byte.Parse(c.Substring(3, 1) + c.Substring(3, 1), NumberStyles.HexNumber);
                    return true;
                }
                else if (c.Length == 7) // #RRGGBB
                {
                    a = 255;
                    r = byte.Parse(c.Substring(1, 2), NumberStyles.HexNumber);
                    g = byte.Parse(c.Substring(3, 2), NumberStyles.HexNumber);
                    b = byte.Parse(c.Substring(5, 2), NumberStyles.HexNumber);
                    return true;
                }
                else if (c.Length == 9) // #AARRGGBB
                {
                    a = byte.Parse(c.Substring(1, 2), NumberStyles.HexNumber);
                    r = byte.Parse(c.Substring(3, 2), NumberStyles.HexNumber);
                    g = byte.Parse(c.Substring(5, 2), NumberStyles.HexNumber);
                    b = byte.Parse(c.Substring(7, 2), NumberStyles.HexNumber);
                    return true;
                }
                // Any other digit count, such as "#12345", is rejected with all channels zero.
                a = r = g = b = 0;
                return false;
            }
            else if (c.IndexOf("rgb") == 0)
            {
                // Only the prefix is checked, so "rgba" also lands here; the arguments are the
                // text between the first '(' and the first ')'.
                var p1 = c.IndexOf('(');
                var p2 = c.IndexOf(')');
                if (p1 > -1 && p2 > -1)
                {
                    var items = c.Substring(p1 + 1, p2 - (p1 + 1)).Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    // Fewer than three components fall through to return false. int.TryParse accepts
                    // spaces around each item.
                    double alpha = 0;
                    if (items.Length > 2 && int.TryParse(items[0], NumberStyles.Integer, CultureInfo.InvariantCulture.NumberFormat, out var ri) && int.TryParse(items[1], NumberStyles.Integer, CultureInfo.InvariantCulture.NumberFormat, out var gi) && int.TryParse(items[2], NumberStyles.Integer, CultureInfo.InvariantCulture.NumberFormat, out var bi) && (items.Length < 4 || double.TryParse(items[3], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture.NumberFormat, out alpha))) // rgb[a](255,0,0[,1])
                    {
                        // The byte casts wrap out-of-range values: 256 becomes 0 and -1 becomes
                        // 255. Alpha is a 0..1 fraction scaled to a byte and rounded, so "1" gives
                        // 255 and "0.498", as ToString writes alpha 127, gives 127 again.
                        r = (byte)ri;
                        g = (byte)gi;
                        b = (byte)bi;
                        a = (byte)(
                            items.Length > 3 // has alpha
                            ? Math.Round(alpha * 255)
                            // default is 1 - 255 byte value
                            :
                            (byte)0xFF);
                        return true;
                    }
                }
            }
            else if (c.IndexOf("hsl") == 0)
            {
                var p1 = c.IndexOf('(');
                var p2 = c.IndexOf(')');
                if (p1 > -1 && p2 > -1)
                {
                    var items = c.Substring(p1 + 1, p2 - (p1 + 1)).Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    if (items.Length > 2) // hsl[a](360,50%,50%[,1])
                    {
                        // Unlike the rgb branch, these use int.Parse and double.Parse, so a
                        // malformed or non-integer part throws instead of returning false. Hue is
                        // given in degrees and becomes a fraction, so 180 turns into 0.5.
                        var h = int.Parse(items[0], CultureInfo.InvariantCulture.NumberFormat) / 360.0;
                        // have to normalize the values
                        var s = items[1].EndsWith("%")
                            ? int.Parse(items[1].TrimEnd('%'), CultureInfo.InvariantCulture.NumberFormat) / 100.0 // convert percents to factor
                            : int.Parse(items[1], CultureInfo.InvariantCulture.NumberFormat); // faction
                        // For s and l a trailing '%' is divided by 100; a bare integer is used
                        // directly as the factor, so only 0 and 1 fall in range.
                        var l = items[2].EndsWith("%")
                            ? int.Parse(items[2].TrimEnd('%'), CultureInfo.InvariantCulture.NumberFormat) / 100.0 // convert percents to factor
                            : int.Parse(items[2], CultureInfo.InvariantCulture.NumberFormat); // faction
                        // Alpha is a fraction defaulting to 1; multiplying by 255 and casting
                        // truncates, so 0.5 gives 127.
                        a = (byte)((items.Length > 3 // has alpha
                            ? double.Parse(items[3], CultureInfo.InvariantCulture.NumberFormat)
                            // default is 1
                            : 1) * 255);
                        FromHSL(h, s, l, out var dR, out var dG, out var dB);
                        // FromHSL returns fractions, truncated here to bytes; hsl(0,100%,50%)
                        // yields 255, 0, 0.
                        r = (byte)(dR * 255);
                        g = (byte)(dG * 255);
                        b = (byte)(dB * 255);
                        return true;
                    }
                }
            }
            // Reached for unknown prefixes, missing parentheses, too few components or rgb numbers
            // that fail to parse.
            a = r = g = b = 0;
            return false;
        }
        public static Color ToSolidBrush(this Color color)
        {
            return color;
        }
        internal static System.Drawing.Color ToDrawingColor(this Color mediaColor)
        {
            // Goes through the packed integer from ToArgb, which
            // System.Drawing.Color.FromArgb(int) reads with alpha in the top byte, then red, green
            // and blue.
            return System.Drawing.Color.FromArgb(mediaColor.ToArgb());
        }

        internal static Color Transparent = Color.Transparent;
        /// <summary>
        /// Null sentinel for "no color"; IsDefaultColor and Cascade compare against it.
        /// </summary>
        internal static Color Default = null;
        internal static Color LightGray = Color.LightGray;
        internal static Color DarkGray = Color.DarkGray;
        internal static Color White = Color.White;
        internal static Color Black = Color.Black;
    }
}
