/*
 * Color helpers for Windows.UI.Color cover packing to and from ints and hex or CSS-like strings,
 * alpha scaling, linear and alpha-composited blending, and HSV and HSL conversions. TryParse
 * dispatches on the string's prefix; for hsl input it feeds FromHSL, which calls GetColorComponent
 * once per channel. Cascade picks the first non-null color from a list of lazily evaluated
 * sources. GetIntColor reads brushes and ToSolidBrush creates them.
 */
namespace C1.WinUI.Core
{
    using System;
    using System.Linq;
    using Microsoft.UI.Xaml;
    using Microsoft.UI.Xaml.Media;

    internal static class ColorEx
    {
        // https://learn.microsoft.com/en-us/uwp/api/windows.ui.colors?view=winrt-21337        
        #region Support

        // Windows.UI.Color.Transparent
        internal static global::Windows.UI.Color Transparent = Microsoft.UI.Colors.Transparent;

        // component default Color whish supports compatibility between WPF/XAML/UWP/WinUI
        internal static global::Windows.UI.Color Default = default(global::Windows.UI.Color);

        // Windows.UI.Color.LightGray
        internal static global::Windows.UI.Color LightGray = Microsoft.UI.Colors.LightGray;

        // Windows.UI.Color.DarkGray
        internal static global::Windows.UI.Color DarkGray = Microsoft.UI.Colors.DarkGray;

        // Windows.UI.Color.White
        internal static global::Windows.UI.Color White = Microsoft.UI.Colors.White;

        // Windows.UI.Color.Black
        internal static global::Windows.UI.Color Black = Microsoft.UI.Colors.Black;

        /// <summary>
        /// Only a null nullable counts as default; any real color is not default, even transparent
        /// or one with all channels zero.
        /// </summary>
        public static bool IsDefaultColor(global::Windows.UI.Color? color)
        {
            return !color.HasValue;
        }

        /// <summary>
        /// Evaluates the providers in order and stops at the first one that returns a value, so
        /// later providers are never called; if every provider returns null, the result is the
        /// Default field, which is a non-null value.
        /// </summary>
        internal static global::Windows.UI.Color? Cascade(params Func<global::Windows.UI.Color?>[] colors)
        {
            foreach (var color in colors)
            {
                var cascadeColor = color();
                if (!IsDefaultColor(cascadeColor))
                {
                    return cascadeColor;
                }
            }
            return Default;
        }

        public static global::Windows.UI.Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return global::Windows.UI.Color.FromArgb(a, r, g, b);
        }

        public static void GetArgb(global::Windows.UI.Color color, out byte a, out byte r, out byte g, out byte b)
        {
            a = color.A;
            r = color.R;
            g = color.G;
            b = color.B;
        }

        public static global::Windows.UI.Color WithAlpha(this global::Windows.UI.Color color, byte a)
        {
            byte argba;
            byte rval;
            byte gval;
            byte bval;

            GetArgb(color, out argba, out rval, out gval, out bval);
            // Scales the existing alpha by the new one instead of replacing it: alpha 255 with
            // a=128 gives 128, while alpha 128 with a=128 gives 128*128/255 = 64.25, truncated to
            // 64.
            byte al = (byte)((argba / 255.0) * (a / 255.0) * 255);

            return ColorEx.FromArgb(al, rval, gval, bval);
        }

        public static String ToHexString(this global::Windows.UI.Color color, bool includeAlpha = true)
        {
            byte a;
            byte r;
            byte g;
            byte b;

            ColorEx.GetArgb(color, out a, out r, out g, out b);

            // The no-alpha format never references argument 0, so alpha is dropped: opaque red
            // gives "#FFFF0000" with alpha and "#FF0000" without.
            var format = includeAlpha ? "#{0:X2}{1:X2}{2:X2}{3:X2}" : "#{1:X2}{2:X2}{3:X2}";

            return String.Format(format, a, r, g, b);
        }

        public static global::Windows.UI.Color Blend(this global::Windows.UI.Color color, global::Windows.UI.Color backgroundColor, double amount)
        {
            byte A, R, G, B;

            ColorEx.GetArgb(color, out A, out R, out G, out B);

            byte bA, bR, bG, bB;

            ColorEx.GetArgb(backgroundColor, out bA, out bR, out bG, out bB);

            // Linear mix per channel, where amount 1 yields this color and 0 yields the
            // background: R=200, bR=100 and amount 0.25 give 50 + 75 = 125. Results are truncated,
            // not rounded.
            var r = (byte)((R * amount) + bR * (1 - amount));
            var g = (byte)((G * amount) + bG * (1 - amount));
            var b = (byte)((B * amount) + bB * (1 - amount));
            var a = (byte)(255);//we don't need a in the foreseeable future

            return ColorEx.FromArgb(a, r, g, b);
        }

        /// <summary>
        /// Composites this color over the background with the usual over operator. A null
        /// background, a fully transparent foreground or a fully transparent background
        /// short-circuits to the other color, and a fully opaque foreground falls through to the
        /// final return unchanged.
        /// </summary>
        public static global::Windows.UI.Color BlendWithAlpha(this global::Windows.UI.Color color, global::Windows.UI.Color? backgroundColor)
        {
            if (backgroundColor is null)
            {
                return color;
            }

            var b = (global::Windows.UI.Color)backgroundColor;

            if (color.A == 0)
            {
                return b;
            }

            if (b.A == 0)
            {
                return color;
            }

            byte cA, cR, cG, cB;

            ColorEx.GetArgb(color, out cA, out cR, out cG, out cB);

            byte bA, bR, bG, bB;

            ColorEx.GetArgb(b, out bA, out bR, out bG, out bB);

            double tA = cA / 255.0;
            double tBA = bA / 255.0;

            // With an opaque background, each channel is a lerp weighted by the foreground alpha
            // and the result is opaque; rA here holds the red channel. Red (255,0,0) at alpha 128
            // over white gives green = 128/255*(0-255)+255 = 127.
            if (tA < 1 && tBA == 1)
            {
                double rA = tA * (cR - bR) + bR;
                double rG = tA * (cG - bG) + bG;
                double rB = tA * (cB - bB) + bB;

                return ColorEx.FromArgb(
                    (byte)255,
                    (byte)Math.Round(rA),
                    (byte)Math.Round(rG),
                    (byte)Math.Round(rB)
                );
            }

            // When both colors are translucent, the background contributes (1-tA)*tBA and the
            // output alpha is tA plus that share; each channel is divided by the output alpha to
            // un-premultiply. For tA = tBA = 0.5, ca = 0.25, oa = 0.75 and the alpha rounds to
            // 191.
            if (tA < 1 && tBA < 1)
            {
                double ca = (1 - tA) * tBA;
                double oa = tA + ca;
                double rA = (tA * cR + ca * bR) / oa;
                double rG = (tA * cG + ca * bG) / oa;
                double rB = (tA * cB + ca * bB) / oa;

                return ColorEx.FromArgb(
                    (byte)Math.Round(oa * 255),
                    (byte)Math.Round(rA),
                    (byte)Math.Round(rG),
                    (byte)Math.Round(rB)
                );
            }

            return color;
        }

        internal static global::Windows.UI.Color FromArgb(this int clr)
        {
            // BitConverter uses machine byte order; on little-endian hardware bytes[3] is the high
            // byte, so 0xFF102030 gives A=0xFF, R=0x10, G=0x20, B=0x30.
            var bytes = BitConverter.GetBytes(clr);
            return global::Windows.UI.Color.FromArgb(bytes[3], bytes[2], bytes[1], bytes[0]);
        }

        public static int ToArgb(this global::Windows.UI.Color clr)
        {
            // Inverse packing with alpha in the top byte; an alpha of 128 or more produces a
            // negative int.
            return clr.A << 24 | clr.R << 16 | clr.G << 8 | clr.B;
        }

        /// <summary>
        /// Indexes the current application's ThemeDictionaries by key and returns the raw resource
        /// object.
        /// </summary>
        static object GetResource(string resourceKey)
            => Microsoft.UI.Xaml.Application.Current.Resources.ThemeDictionaries[resourceKey];

        //r: 0-255
        //g: 0-255
        //b: 0-255
        //h: 0-360
        //s: 0-1
        //v: 0-1
        public static void RGBtoHSV(float r, float g, float b, out float h, out float s, out float v)
        {
            // The hue depends on which channel is largest and on the spread between the other two.
            // For r=255, g=128, b=0, max 255 and min 0 give s=1 and h=(128-0)/255*60, about 30.1
            // degrees. v is the maximum channel itself.
            var min = Math.Min(r, Math.Min(g, b));
            var max = Math.Max(r, Math.Max(g, b));
            v = max;
            var delta = max - min;
            // A zero maximum means black: saturation is set to 0 and the hue is marked undefined
            // with -1.
            if (max != 0)
                s = delta / max;
            else
            {
                s = 0;
                h = -1;
                return;
            }

            if (r == max)
                h = (g - b) / delta; // between yellow & magenta
            else if (g == max)
                h = 2 + (b - r) / delta; // between cyan & yellow
            else
                h = 4 + (r - g) / delta; // between magenta & cyan

            h *= 60; // degrees
            if (h < 0)
                h += 360;
        }

        //r: 0-255
        //g: 0-255
        //b: 0-255
        //h: 0-360
        //s: 0-1
        //v: 0-1
        public static void HSVtoRGB(out float r, out float g, out float b, float h, float s, float v)
        {
            if (s == 0)
            {
                r = g = b = v;
                return;
            }

            h /= 60; // sector 0 to 5
            // For h=30, s=1, v=1: h becomes 0.5, sector i=0, f=0.5, p=0, q=0.5, t=0.5, and sector
            // 0 yields r=1, g=0.5, b=0.
            var i = (int)Math.Floor(h);
            var f = h - i; // factorial part of h
            var p = v * (1 - s);
            var q = v * (1 - s * f);
            var t = v * (1 - s * (1 - f));

            // Hue 360 gives sector 6, which is treated like sector 0.
            switch (i)
            {
                case 6:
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
                // Covers sector 5 and any other index, such as one produced by a hue outside
                // 0-360.
                default:
                    r = v;
                    g = p;
                    b = q;
                    break;
            }
        }

        /// <summary>
        /// Expects h as a fraction of a full turn (TryParse divides degrees by 360) and s and l in
        /// 0-1. Zero lightness leaves black, and zero saturation gives a gray equal to l.
        /// </summary>
        public static void FromHSL(double h, double s, double l, out double r, out double g, out double b)
        {
            r = g = b = 0;
            if (l != 0)
            {
                if (s == 0)
                {
                    r = g = b = l;
                }
                else
                {
                    double temp2;
                    if (l < 0.5)
                    {
                        temp2 = l * (1 + s);
                    }
                    else
                    {
                        //  Value of "L"           0.5 -> 1
                        temp2 = (l + s) - (l * s);
                    }

                    // The three channels sample the same curve at hues offset by a third of a
                    // turn. For hsl(0,100%,50%), temp2 = 1 and temp1 = 0: red at 1/3 returns temp2
                    // = 1, green at 0 returns 0, and blue wraps from -1/3 to 2/3 and returns temp1
                    // = 0, giving pure red.
                    var temp1 = 2 * l - temp2;
                    r = GetColorComponent(temp1, temp2, h + (1.0 / 3));
                    g = GetColorComponent(temp1, temp2, h);
                    b = GetColorComponent(temp1, temp2, h - (1.0 / 3));
                }
            }
        }

        static double GetColorComponent(double temp1, double temp2, double temp3)
        {
            // Wraps the hue offset into the 0-1 range once, which is enough for h in 0-1 shifted
            // by plus or minus a third.
            if (temp3 < 0)
            {
                temp3 += 1;
            }
            else if (temp3 > 1)
            {
                temp3 -= 1;
            }

            // Piecewise curve: it rises from temp1 to temp2 over the first sixth, stays at temp2
            // until 0.5, falls back to temp1 by 2/3, and stays at temp1 after that.
            if (temp3 < (1.0 / 6))
            {
                return temp1 + (temp2 - temp1) * 6 * temp3;
            }
            if (temp3 < 0.5)
            {
                return temp2;
            }
            if (temp3 < 2.0 / 3)
            {
                return temp1 + (temp2 - temp1) * ((2.0 / 3) - temp3) * 6;
            }
            return temp1;
        }

        /// <summary>
        /// Boxed ints pass through unchanged, SolidColorBrush colors are packed with ToArgb, and
        /// any other input, including null, yields 0.
        /// </summary>
        public static int GetIntColor(object color)
        {
            var iColor = 0;
            if (color is int)
            {
                iColor = (int)color;
            }
            else
            {
                var sb = color as SolidColorBrush;
                if (sb != null)
                {
                    iColor = sb.Color.ToArgb();
                }
            }
            return iColor;
        }

        //the supporting string formats are
        //#FF8C2EBF
        //#8C2EBF
        //rgb(50,98,226)
        //rgb(50,98,226,255)
        //hsl(200, 70%, 50%)
        //hsl( 30, 100%, 50%, 0.1)
        public static Windows.UI.Color Parse(string text)
        {
            // The success flag is discarded; unrecognized text leaves every component 0, which
            // produces transparent black.
            TryParse(text, out var A, out var R, out var G, out var B);
            return FromArgb(A, R, G, B);
        }

        public static bool TryParse(string c, out byte a, out byte r, out byte g, out byte b)
        {
            // Lowercasing makes prefixes and hex digits case-insensitive. A leading '#' followed
            // only by hex digits selects the hex branch by length (4, 7 or 9 characters); any
            // other length falls through to the failure result.
            c = c.ToLower();
            if (c.IndexOf("#") == 0 && c.Skip(1).All(Uri.IsHexDigit))
            {
                if (c.Length == "#FFF".Length)
                {
                    a = 255;
                    // The short form doubles each digit: "#abc" gives r=0xaa (170), g=0xbb and
                    // b=0xcc, with alpha 255.
                    r = byte.Parse(c.Substring(1, 1) + c.Substring(1, 1), System.Globalization.NumberStyles.HexNumber);
                    g = byte.Parse(c.Substring(2, 1) + c.Substring(2, 1), System.Globalization.NumberStyles.HexNumber);
                    b = byte.Parse(c.Substring(3, 1) + c.Substring(3, 1), System.Globalization.NumberStyles.HexNumber);
                    return true;
                }
                else if (c.Length == "#FFFFFF".Length)
                {
                    a = 255;
                    r = byte.Parse(c.Substring(1, 2), System.Globalization.NumberStyles.HexNumber);
                    g = byte.Parse(c.Substring(3, 2), System.Globalization.NumberStyles.HexNumber);
                    b = byte.Parse(c.Substring(5, 2), System.Globalization.NumberStyles.HexNumber);
                    return true;
                }
                else if (c.Length == "#FFFFFFFF".Length)
                {
                    a = byte.Parse(c.Substring(1, 2), System.Globalization.NumberStyles.HexNumber);
                    r = byte.Parse(c.Substring(3, 2), System.Globalization.NumberStyles.HexNumber);
                    g = byte.Parse(c.Substring(5, 2), System.Globalization.NumberStyles.HexNumber);
                    b = byte.Parse(c.Substring(7, 2), System.Globalization.NumberStyles.HexNumber);
                    return true;
                }
            }
            else if (c.IndexOf("rgb") == 0)
            {
                // Takes the text between the first '(' and the first ')', so "rgba(...)" also
                // matches. At least three comma-separated integers are required, and int.TryParse
                // with NumberStyles.Integer tolerates spaces around each value.
                int pi = c.IndexOf('(');
                int pe = c.IndexOf(')');
                if (pi > -1 && pe > -1)
                {
                    var colorString = c.Substring(pi + 1, pe - (pi + 1));
                    var rgba = colorString.Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
                    if (rgba.Length > 2 && rgba.All(x => int.TryParse(x, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out _)))
                    {
                        // Values are cast to byte without clamping, so 300 wraps to 44; a missing
                        // fourth value means alpha 255.
                        r = (byte)int.Parse(rgba[0], System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                        g = (byte)int.Parse(rgba[1], System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                        b = (byte)int.Parse(rgba[2], System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                        a = (byte)(rgba.Length > 3 ? int.Parse(rgba[3], System.Globalization.CultureInfo.InvariantCulture.NumberFormat) : 255);
                        return true;
                    }
                }
            }
            else if (c.IndexOf("hsl") == 0)
            {
                int pi = c.IndexOf('(');
                int pe = c.IndexOf(')');
                if (pi > -1 && pe > -1)
                {
                    var colorString = c.Substring(pi + 1, pe - (pi + 1));
                    var hsla = colorString.Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
                    if (hsla.Length > 2)
                    {
                        // The hue in degrees becomes a fraction for FromHSL, so 200 gives about
                        // 0.556. Saturation and lightness written with '%' are divided by 100;
                        // without it they are used as written.
                        var H = (double)int.Parse(hsla[0], System.Globalization.CultureInfo.InvariantCulture.NumberFormat) / 360;
                        double S;
                        if (hsla[1].EndsWith("%"))
                        {
                            S = (double)int.Parse(hsla[1].TrimEnd('%'), System.Globalization.CultureInfo.InvariantCulture.NumberFormat) / 100;
                        }
                        else
                        {
                            S = (double)int.Parse(hsla[1], System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                        }
                        double L;
                        if (hsla[2].EndsWith("%"))
                        {
                            L = (double)int.Parse(hsla[2].TrimEnd('%'), System.Globalization.CultureInfo.InvariantCulture.NumberFormat) / 100;
                        }
                        else
                        {
                            L = (double)int.Parse(hsla[2], System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                        }
                        // Alpha is a 0-1 fraction scaled to 255 and truncated, so 0.1 gives 25.
                        a = (byte)((hsla.Length > 3 ? double.Parse(hsla[3], System.Globalization.CultureInfo.InvariantCulture.NumberFormat) : 1) * 255);
                        FromHSL(H, S, L, out var dr, out var dg, out var db);
                        // FromHSL returns channels in 0-1, which are scaled and truncated here, so
                        // 0.5 becomes 127.
                        r = (byte)(dr * 255);
                        g = (byte)(dg * 255);
                        b = (byte)(db * 255);
                        return true;
                    }
                }
            }

            // On failure, every out component is 0.
            a = 0;
            r = 0;
            g = 0;
            b = 0;
            return false;
        }

        /// <summary>
        /// Creates a new brush on each call.
        /// </summary>
        public static Brush ToSolidBrush(this global::Windows.UI.Color color)
            => new SolidColorBrush(color);

        #endregion
    }
}
