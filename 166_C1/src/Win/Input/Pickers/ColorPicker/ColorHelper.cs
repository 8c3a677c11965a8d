/*
 * Supplies the color lists and the text parser used by the color picker. A single instance,
 * created on first use of Instance, uses reflection to fill WebColors from the public static Color
 * properties of Color, sorted by alpha, hue, saturation and brightness. It fills SystemColors from
 * those of SystemColors, sorted by name, and CustomColors from a fixed table. TryParseColor first
 * tries the framework ColorConverter. If that throws anything other than NotSupportedException, it
 * looks for a name match in the system list and then the web list. ColorPickerModel steps through
 * the two sorted lists when it moves to the previous or next color.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;

namespace C1.Win.Input.Pickers.ColorPicker
{
    internal class ColorHelper
    {
        #region Private classes

        /// <summary>
        /// Orders system colors by their Name with a case-sensitive comparison under the invariant
        /// culture, so the order does not depend on the user's locale.
        /// </summary>
        private class SystemColorComparer : IComparer<Color>
        {
            public int Compare(Color x, Color y)
            {
                return String.Compare(x.Name, y.Name, false, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Orders colors by alpha, then hue, then saturation, then brightness. Transparent, with
        /// alpha 0, sorts ahead of every opaque color, and among opaque colors red (hue 0) comes
        /// before blue (hue 240).
        /// </summary>
        private class ColorComparer : IComparer<Color>
        {
            public int Compare(Color x, Color y)
            {
                byte xa = x.A;
                byte ya = y.A;

                float xHue = x.GetHue();
                float yHue = y.GetHue();

                float xSaturation = x.GetSaturation();
                float ySaturation = y.GetSaturation();

                float xBrightness = x.GetBrightness();
                float yBrightness = y.GetBrightness();

                // The HSB values are rounded to six decimals before comparing, so two values that
                // differ only by float noise compare as equal and fall through to the next key.
                xHue = (float)Math.Round(xHue, 6, MidpointRounding.ToEven);
                yHue = (float)Math.Round(yHue, 6, MidpointRounding.ToEven);

                xSaturation = (float)Math.Round(xSaturation, 6, MidpointRounding.ToEven);
                ySaturation = (float)Math.Round(ySaturation, 6, MidpointRounding.ToEven);

                xBrightness = (float)Math.Round(xBrightness, 6, MidpointRounding.ToEven);
                yBrightness = (float)Math.Round(yBrightness, 6, MidpointRounding.ToEven);

                if (xa < ya) return -1;
                else if (xa > ya) return 1;

                if (xHue < yHue) return -1;
                else if (xHue > yHue) return 1;

                if (xSaturation < ySaturation) return -1;
                else if (xSaturation > ySaturation) return 1;

                if (xBrightness < yBrightness) return -1;
                else if (xBrightness > yBrightness) return 1;

                return 0;
            }
        }

        #endregion

        #region   Ctor

        /// <summary>
        /// This single shared instance is built the first time Instance is read. Later reads return
        /// the same lists.
        /// </summary>
        private static ColorHelper _instance = null;

        private ColorHelper()
        {
            // Color.Transparent is a public static Color property of Color, so the web list
            // includes it.
            WebColors = GetColors(typeof(Color));
            WebColors.Sort(new ColorComparer());

            SystemColors = GetColors(typeof(SystemColors));
            SystemColors.Sort(new SystemColorComparer());

            CustomColors = GetCustomColors();
        }
        #endregion Ctor

        #region Properties
        public List<Color> WebColors { get; }
        public List<Color> SystemColors { get; }

        public List<Color> CustomColors { get; }
        #endregion properties

        #region Public Static members

        /// <summary>
        /// The constructor does all the reflection and sorting, so the first read pays that cost
        /// and later reads reuse the lists.
        /// </summary>
        public static ColorHelper Instance
        {
            get
            {
                return _instance ?? (_instance = new ColorHelper());
            }
        }

        /// <summary>
        /// Returns false with Color.Empty for null or empty text. Otherwise it returns true with
        /// the parsed color, or with the first name match from the fallback.
        /// </summary>
        public static bool TryParseColor(string text, out Color color)
        {
            color = Color.Empty;

            if (String.IsNullOrEmpty(text))
                return false;

            ColorConverter cc = new ColorConverter();
            try
            {
                color = (Color)cc.ConvertFromString(text);
            }
            catch (NotSupportedException)
            {
                // NotSupportedException from the converter ends the parse at once, with no name
                // lookup.
                return false;
            }
            catch
            {
                // The name fallback is tried only for text of three or more ASCII letters. It
                // matches the first color whose Name contains the text, case-sensitively. System
                // colors are searched before web colors, so a fragment found in both lists returns
                // the system color.
                if (text.Length > 2 && Regex.IsMatch(text, "^[a-zA-Z]+$"))
                {
                    foreach (Color item in Instance.SystemColors)
                    {
                        if (item.Name.Contains(text))
                        {
                            color = item;
                            return true;
                        }
                    }

                    foreach (Color item in Instance.WebColors)
                    {
                        if (item.Name.Contains(text))
                        {
                            color = item;
                            return true;
                        }
                    }
                }
                return false;
            }
            

            int colorcode;
            // Plain integers convert to an ARGB value whose alpha is often 0. For example, "255"
            // gives 0x000000FF, which is fully transparent. In that case the number is read as a
            // Win32 COLORREF instead, where 255 is an opaque color with R = 255. That result is
            // used only when its alpha is not 0.
            if ((color.A == 0 && (Int32.TryParse(text, out colorcode))))
            {
                Color other = ColorTranslator.FromWin32(colorcode);

                if (other.A != 0)
                    color = other;
            }
            return true;
        }

        #endregion Public Static members

        #region Private members

        /// <summary>
        /// Collects the values of every property of the given type whose type is Color and whose
        /// getter is public and static.
        /// </summary>
        private List<Color> GetColors(System.Type type)
        {
            const MethodAttributes staticGetter = MethodAttributes.Public |
                MethodAttributes.Static;

            const MethodAttributes staticInternalGetter = MethodAttributes.Static | MethodAttributes.Family | MethodAttributes.FamANDAssem;

            // In MethodAttributes, Public is the bit pair Family | FamANDAssem, so this mask works
            // out to Public | Static. The test therefore needs a public static getter, and a
            // public instance property of type Color is skipped.
            const MethodAttributes build = staticGetter | staticInternalGetter;

            PropertyInfo[] props = type.GetProperties();
            List<Color> colors = new List<Color>();
            foreach (PropertyInfo prop in props)
            {
                if (prop.PropertyType == typeof(Color))
                {
                    var getMethod = prop.GetGetMethod();
                    if (getMethod != null && (getMethod.Attributes & build) == build)
                    {
                        // Passing null as the target is valid only because the getter was checked
                        // to be static.
                        colors.Add((Color)prop.GetValue(null, null));
                    }
                }
            }
            return colors;
        }

        private List<Color> GetCustomColors()
        {
            // The table is returned in the order written and is not sorted. Some values appear
            // more than once, for example -65536 and -256.
            return new List<Color>() {
                Color.FromArgb(-10092544), Color.FromArgb(-10083328), Color.FromArgb(-10079488),
                Color.FromArgb(-10071808), Color.FromArgb(-10066432), Color.FromArgb(-12032512),
                Color.FromArgb(-16751104), Color.FromArgb(-16751032), Color.FromArgb(-16751002),
                Color.FromArgb(-16758682), Color.FromArgb(-16777114), Color.FromArgb(-14417818),
                Color.FromArgb(-13434778), Color.FromArgb(-11468719), Color.FromArgb(-10092493),
                Color.FromArgb(-12058588), Color.FromArgb(-16777216), Color.FromArgb(-6225920),
                Color.FromArgb(-7917568), Color.FromArgb(-6205184), Color.FromArgb(-7902464),
                Color.FromArgb(-6184704), Color.FromArgb(-10516736), Color.FromArgb(-16736000),
                Color.FromArgb(-16742561), Color.FromArgb(-16735839), Color.FromArgb(-16752761),
                Color.FromArgb(-16777055), Color.FromArgb(-13631353), Color.FromArgb(-11468639),
                Color.FromArgb(-9764757), Color.FromArgb(-6225839), Color.FromArgb(-10348747),
                Color.FromArgb(-13816531), Color.FromArgb(-3407872), Color.FromArgb(-3389440),
                Color.FromArgb(-3381760), Color.FromArgb(-3366656), Color.FromArgb(-3355648),
                Color.FromArgb(-7287808), Color.FromArgb(-16724992), Color.FromArgb(-16724848),
                Color.FromArgb(-16724788), Color.FromArgb(-16740148), Color.FromArgb(-16777012),
                Color.FromArgb(-12058420), Color.FromArgb(-10092340), Color.FromArgb(-6225759),
                Color.FromArgb(-3407770), Color.FromArgb(-6869675), Color.FromArgb(-12566464),
                Color.FromArgb(-65536), Color.FromArgb(-2470656), Color.FromArgb(-32768),
                Color.FromArgb(-2446336), Color.FromArgb(-256), Color.FromArgb(-6628864),
                Color.FromArgb(-16711936), Color.FromArgb(-16721254), Color.FromArgb(-16711681),
                Color.FromArgb(-16737574), Color.FromArgb(-16776961), Color.FromArgb(-11730726),
                Color.FromArgb(-8453889), Color.FromArgb(-5504852), Color.FromArgb(-65409), 
                Color.FromArgb(-5948319), Color.FromArgb(-8355712), Color.FromArgb(-65536), 
                Color.FromArgb(-42240), Color.FromArgb(-32768), Color.FromArgb(-13824), 
                Color.FromArgb(-256), Color.FromArgb(-4915456), Color.FromArgb(-16711936), 
                Color.FromArgb(-16711756), Color.FromArgb(-16711681), Color.FromArgb(-16730881), 
                Color.FromArgb(-16776961), Color.FromArgb(-10878721), Color.FromArgb(-8453889), 
                Color.FromArgb(-2328356), Color.FromArgb(-65409), Color.FromArgb(-3515521), 
                Color.FromArgb(-8355712), Color.FromArgb(-39322), Color.FromArgb(-38093), 
                Color.FromArgb(-19866), Color.FromArgb(-12493), Color.FromArgb(-154), 
                Color.FromArgb(-4653261), Color.FromArgb(-10027162), Color.FromArgb(-13369416), 
                Color.FromArgb(-10027009), Color.FromArgb(-13387521), Color.FromArgb(-10066177), 
                Color.FromArgb(-9751553), Color.FromArgb(-5085441), Color.FromArgb(-3263538), 
                Color.FromArgb(-39246), Color.FromArgb(-3117424), Color.FromArgb(-4144960), 
                Color.FromArgb(-39322), Color.FromArgb(-28314), Color.FromArgb(-2122919), 
                Color.FromArgb(-9114), Color.FromArgb(-154), Color.FromArgb(-3997850), 
                Color.FromArgb(-10027162), Color.FromArgb(-10027070), Color.FromArgb(-10027009), 
                Color.FromArgb(-10042625), Color.FromArgb(-10066177), Color.FromArgb(-7248129), 
                Color.FromArgb(-5085441), Color.FromArgb(-2332964), Color.FromArgb(-39246), 
                Color.FromArgb(-1926472), Color.FromArgb(-4144960), Color.FromArgb(-13108), 
                Color.FromArgb(-22905), Color.FromArgb(-6708), Color.FromArgb(-7545), 
                Color.FromArgb(-52), Color.FromArgb(-3342457), Color.FromArgb(-3342388), 
                Color.FromArgb(-7864372), Color.FromArgb(-3342337), Color.FromArgb(-7877377), 
                Color.FromArgb(-3355393), Color.FromArgb(-5863425), Color.FromArgb(-1716993), 
                Color.FromArgb(-1931294), Color.FromArgb(-13083), Color.FromArgb(-1659964), 
                Color.FromArgb(-2039584), Color.FromArgb(-13108), Color.FromArgb(-9780), 
                Color.FromArgb(-6708), Color.FromArgb(-3380), Color.FromArgb(-52), 
                Color.FromArgb(-1572916), Color.FromArgb(-3342388), Color.FromArgb(-3342361), 
                Color.FromArgb(-3342337), Color.FromArgb(-3348481), Color.FromArgb(-3355393), 
                Color.FromArgb(-2503425), Color.FromArgb(-1716993), Color.FromArgb(-865038), 
                Color.FromArgb(-13083), Color.FromArgb(-993565), Color.FromArgb(-2039584), 
                Color.FromArgb(-6169), Color.FromArgb(-7206), Color.FromArgb(-3353), 
                Color.FromArgb(-2342), Color.FromArgb(-25), Color.FromArgb(-1179686), 
                Color.FromArgb(-1572889), Color.FromArgb(-2424851), Color.FromArgb(-1572865), 
                Color.FromArgb(-2429441), Color.FromArgb(-1579009), Color.FromArgb(-1844481), 
                Color.FromArgb(-858113), Color.FromArgb(-599306), Color.FromArgb(-6158), 
                Color.FromArgb(-728598), Color.FromArgb(-1) 
            };
        }
        #endregion Private members
    }
}
