/*
 * Parses the "Name=value;" text that settings objects produce and picks the subclass from the
 * stored ThemeFamily ordinal. GetNode finds a value, GetInt and GetColor convert it, and
 * FromString passes the text to the family-specific constructor. It returns null for empty input,
 * a missing or non-numeric family, or a family without settings support.
 */
using SmartAssembly.Attributes;
using System.Drawing;
using System.Reflection;

namespace C1.Win.C1Themes
{

    /// <summary>
    /// Allows to get and set theme specific properties.
    /// </summary>
    /// <remarks>
    /// At the moment the C1ThemeSettings tracks two themes: Office2016 and Material.
    /// Call the <see cref="C1.Win.C1Themes.C1ThemeExtension.GetThemeFamily(C1.Win.C1Themes.C1Theme)"/> extension method
    /// to determine the theme family and cast to the corresponding sub-class to access the  theme family specific properties.
    /// </remarks>
    public abstract class C1ThemeSettings
    {
        #region public
        /// <summary>
        /// Set by each subclass constructor and written as its integer ordinal by the subclass
        /// ToString.
        /// </summary>
        public ThemeFamily ThemeFamily { get; internal set; }
        #endregion

        #region internal
        #region fromString

        [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscate]
        internal static C1ThemeSettings FromString(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return null;
            }

            // ThemeFamily
            int themeFamilyOrdinal = GetInt(str, "ThemeFamily");
            if (themeFamilyOrdinal >= 0)
            {
                switch (themeFamilyOrdinal)
                {
                    case (int)ThemeFamily.Material:
                        return new C1MaterialThemeSettings(str);
                }
            }

            return null;
        }
        #endregion

        internal static Color GetColor(string str, string node)
        {
            var strA = GetNode(str, node);
            // A color value is twelve digits, three per channel in A, R, G, B order:
            // "255033150243" gives A=255, R=33, G=150, B=243. Shorter text, including a missing
            // node, yields Color.Empty.
            if (strA.Length < 12)
            {
                return Color.Empty;
            }
            int Alpha;
            // A group that fails to parse leaves its channel at 0.
            int.TryParse(strA.Substring(0, 3), out Alpha);  // A: 000.255
            int Red;
            int.TryParse(strA.Substring(3, 3), out Red);    // R: 000.255
            int Green;
            int.TryParse(strA.Substring(6, 3), out Green);  // G: 000.255
            int Blue;
            int.TryParse(strA.Substring(9, 3), out Blue);   // B: 000.255

            return Color.FromArgb(Alpha, Red, Green, Blue);
        }

        internal static int GetInt(string str, string node)
        {
            if (int.TryParse(GetNode(str, node), out int i))
            {
                return i;
            }

            // -1 marks a missing or non-numeric value; FromString treats any negative result as no
            // family.
            return -1;
        }

        internal static string GetNode(string src, string node)
        {
            // Matches the first occurrence of the name anywhere in the text, then takes the text
            // between the next "=" and the following ";", so a value with no closing ";" reads as
            // empty.
            var start = src.IndexOf(node);
            if (start < 0)
            {
                return string.Empty;
            }
            var valuePosA = src.IndexOf("=", start) + 1;
            if (valuePosA <= 0)
            {
                return string.Empty;
            }
            var valuePosZ = src.IndexOf(";", valuePosA);
            if (valuePosZ < 0)
            {
                return string.Empty;
            }
            return src.Substring(valuePosA, valuePosZ - valuePosA);
        }
        #endregion
    }
}
