/*
 * Holds a Material theme's primary and secondary colors and converts them to and from the
 * "Name=value;" text that C1ThemeSettings.FromString parses. ToString writes the family ordinal
 * and each color as twelve zero-padded digits, which the string constructor reads back through
 * GetColor.
 */
using System.Drawing;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Represents settings specific to the <see cref="C1.Win.C1Themes.ThemeFamily.Material"/> theme family.
    /// Allows to set primary and secondary colors.
    /// </summary>
    public class C1MaterialThemeSettings : C1ThemeSettings
    {
        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="C1MaterialThemeSettings"/> class. 
        /// </summary>
        public C1MaterialThemeSettings() : base()
        {
            // Set here so that both constructors, including the string one that chains to this
            // one, report the Material family.
            ThemeFamily = ThemeFamily.Material;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1MaterialThemeSettings"/> class. 
        /// </summary>
        /// <param name="str"></param>
        internal C1MaterialThemeSettings(string str): this()
        {
            // PrimaryColor
            PrimaryColor = GetColor(str, "PrimaryColor");

            // SecondaryColor
            SecondaryColor = GetColor(str, "SecondaryColor");

        }

        #endregion

        #region public API

        public Color PrimaryColor { get; set; }

        public Color SecondaryColor { get; set; }

        #endregion

        #region overrides

        /// <summary>
        /// Equality compares only the two colors; ThemeFamily is not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            var settings = obj as C1MaterialThemeSettings;
            if (settings == null)
            {
                return false;
            }

            return this.PrimaryColor == settings.PrimaryColor && this.SecondaryColor == settings.SecondaryColor;
        }

        public override int GetHashCode()
        {
            // XOR of the same two colors that Equals compares, so equal settings produce equal
            // hashes.
            return this.PrimaryColor.GetHashCode() ^ this.SecondaryColor.GetHashCode();
        }

        public override string ToString()
        {
            // Each channel is padded to three digits so the fixed 12-character layout holds:
            // Color.FromArgb(255, 33, 150, 243) becomes "255033150243".
            var str = string.Concat(
                "ThemeFamily=", ((int)this.ThemeFamily).ToString(), ";",
                "PrimaryColor=",
                this.PrimaryColor.A.ToString("000"),
                this.PrimaryColor.R.ToString("000"),
                this.PrimaryColor.G.ToString("000"),
                this.PrimaryColor.B.ToString("000"), ";",
                "SecondaryColor=",
                this.SecondaryColor.A.ToString("000"),
                this.SecondaryColor.R.ToString("000"),
                this.SecondaryColor.G.ToString("000"),
                this.SecondaryColor.B.ToString("000"), ";"
            );

            return str;
        }

        #endregion
    }
}
