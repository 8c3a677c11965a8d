/*
 * Classifies a C1Theme into a ThemeFamily, then reads or writes a Material theme's primary and
 * secondary colors as a C1ThemeSettings object. GetSettings and ApplySettings both call
 * GetThemeFamily first and act only on Material themes, so every other family gives null or false.
 * ApplySettings writes the chosen colors, plus lighter and darker shades derived from them,
 * straight into the theme's ColorProp children.
 */
using C1.Win.Localization;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Themes
{
    public static class C1ThemeExtension
    {
        #region Constants
        /// <summary>
        /// Child paths whose presence marks a theme's family; they are checked before the
        /// name-based fallback.
        /// </summary>
        const string c_material = "BaseThemeProperties\\Material";
        const string c_office2016 = "BaseThemeProperties\\Office2016";
        #endregion

        #region internal extension methods

        internal static ThemeFamily GetThemeFamily(this C1Theme theme)
        {
            if (theme == null)
            {
                throw new NullReferenceException();
            }

            // Child paths take precedence over the name: a theme with a Material node is Material
            // even if its name mentions another family.
            if (theme.Children.GetItemByPath(c_material) != null) return ThemeFamily.Material; else
            if (theme.Children.GetItemByPath(c_office2016) != null) return ThemeFamily.Office2016;

            // Fallback: returns the first enum value, in ascending value order, whose name occurs
            // anywhere in the theme name (case-sensitive).
            foreach (ThemeFamily x in Enum.GetValues(typeof(ThemeFamily)))
            {
                if (theme.Name.Contains(x.ToString()))
                {
                    return x;
                }
            }

            return ThemeFamily.None;
        }
        #endregion

        #region public extension methods

        public static C1ThemeSettings GetSettings(this C1Theme theme)
        {
            if (theme == null) return null;
            C1ThemeSettings set = null;

            // Office2016 and other families yield null, so a null result means either no theme or
            // no settings support for its family.
            if (GetThemeFamily(theme) == ThemeFamily.Material)
            {
                set = new C1MaterialThemeSettings()
                {
                    PrimaryColor = theme.GetColor("BaseThemeProperties\\Material\\Primary"),
                    SecondaryColor = theme.GetColor("BaseThemeProperties\\Material\\Secondary"),
                };
            }

            return set;
        }

        public static bool ApplySettings(this C1Theme theme, C1ThemeSettings settings)
        {
            if (theme == null || settings == null) return false;
            var rsp = false;

            // Returns true only for a Material theme paired with a C1MaterialThemeSettings; a
            // settings object of another type leaves the theme untouched.
            switch (GetThemeFamily(theme))
            {
                case ThemeFamily.Material:
                    if (settings is C1MaterialThemeSettings mts)
                    {
                        // Each target path must exist as a ColorProp child, because the cast
                        // result is dereferenced directly.
                        Color color = mts.PrimaryColor;
                        (theme.Children["BaseThemeProperties\\Material\\Primary"] as ColorProp).Value = color;
                        (theme.Children["BaseThemeProperties\\Material\\PrimaryLight"] as ColorProp).Value = ControlPaint.Light(color);
                        (theme.Children["BaseThemeProperties\\Material\\PrimaryLight2"] as ColorProp).Value = ControlPaint.Light(color, 0.75f);
                        (theme.Children["BaseThemeProperties\\Material\\PrimaryLight3"] as ColorProp).Value = ChangeColorBrightness(color, 0.05f);

                        (theme.Children["BaseThemeProperties\\Material\\PrimaryDark"] as ColorProp).Value = ControlPaint.Dark(color, 0.05f);
                        (theme.Children["BaseThemeProperties\\Material\\PrimaryDark2"] as ColorProp).Value = ControlPaint.Dark(color, 0.25f);
                        (theme.Children["BaseThemeProperties\\Material\\PrimaryDark3"] as ColorProp).Value = ControlPaint.Dark(color);

                        color = mts.SecondaryColor;
                        (theme.Children["BaseThemeProperties\\Material\\Secondary"] as ColorProp).Value = color;
                        (theme.Children["BaseThemeProperties\\Material\\SecondaryLight"] as ColorProp).Value = ControlPaint.Light(color);
                        (theme.Children["BaseThemeProperties\\Material\\SecondaryDark"] as ColorProp).Value = ControlPaint.Dark(color, 0.05f);

                        rsp = true;
                    }
                    break;

                default: break;
            }

            return rsp;
        }
        #endregion

        #region private extension methods

        /// <summary>
        /// A positive percOfDefault blends toward white, keeping that fraction of each channel's
        /// distance from 255: R=100 with 0.05 gives 255-155*0.05=247.25, truncated to 247. A
        /// negative value scales each channel by its absolute value: R=200 with -0.5 gives 100.
        /// Alpha is kept.
        /// </summary>
        private static Color ChangeColorBrightness(Color color, float percOfDefault)
        {
            float R = color.R;
            float G = color.G;
            float B = color.B;

            if (percOfDefault < 0)
            {
                float factor = -1 * percOfDefault;
                R *= factor;
                G *= factor;
                B *= factor;
            }
            else
            {
                R = 255 - (255 - R) * percOfDefault;
                G = 255 - (255 - G) * percOfDefault;
                B = 255 - (255 - B) * percOfDefault;
            }
            return Color.FromArgb(color.A, (int)R, (int)G, (int)B);
        }
        #endregion
    }
}
