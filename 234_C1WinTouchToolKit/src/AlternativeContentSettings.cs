/*
 * Holds the settings for the text shown while a gesture zoom is in progress: a format string, a
 * font and a text color. The format is run through
 * AlternativeContentFormatStringHelper.BuildFormatString before it is stored.
 * ShouldSerializeFormat and ResetFormat compare against the same built default that initializes
 * the field.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using C1.Win.TouchToolKit.Localization;

namespace C1.Win.TouchToolKit
{
    [TypeConverter(typeof(AlternativeContentSettingsTypeConverter))]
    public class AlternativeContentSettings
    {
        #region
        [C1Category("Appearance")]
        [C1Description("AlternativeContentSettings.Format", "Represents the format of displayed text when gesture zooming.")]
        [NotifyParentProperty(true)]
        [TypeConverter(typeof(AlternativeContentFormatTypeConverter))]
        public string Format
        {
            get { return _format; }
            set
            {
                // The result is discarded and the call comes before the assignment, so if it
                // throws, the previous format stays in place.
                AlternativeContentFormatStringHelper.BuildFormatString(value, 1.0f);
                this._format = value;
            }
        }
        
        /// <summary>
        /// A null font is the declared default, which the designer treats as nothing to serialize.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("AlternativeContentSettings.Font", "Represents the font of alternative content preview text when gesture zooming.")]
        [DefaultValue((string)null)]
        [NotifyParentProperty(true)]
        public Font Font
        {
            get { return this._font; }
            set { this._font = value; }
        }

        [C1Category("Appearance")]
        [C1Description("AlternativeContentSettings.ForeColor", "Represents the color of displayed text when gesture zooming.")]
        [DefaultValue(typeof(Color), "")]
        [NotifyParentProperty(true)]
        public Color ForeColor
        {
            get { return this._foreColor; }
            set { this._foreColor = value; }
        }

        /// <summary>
        /// The Windows Forms designer finds ShouldSerializeFormat and ResetFormat by name. Format
        /// is persisted only when it differs by ordinal comparison from the default built the same
        /// way as the field initializer.
        /// </summary>
        [Obfuscation(Exclude = true)]
        private bool ShouldSerializeFormat()
        {
            return String.Compare(_format, DesignStrings.AlternativeContentSettings.DefaultContent + " " + AlternativeContentFormatKeyword.PERCENTAGE + "}" + "%") != 0;
        }

        [Obfuscation(Exclude = true)]
        private void ResetFormat()
        {
            this._format = DesignStrings.AlternativeContentSettings.DefaultContent + " " + AlternativeContentFormatKeyword.PERCENTAGE + "}" + "%";
        }

        #endregion

        /// <summary>
        /// The default is DefaultContent, a space, the PERCENTAGE keyword, a closing brace and a
        /// percent sign, so the placeholder reads "{Percentage}" followed by "%".
        /// </summary>
        private string _format = (DesignStrings.AlternativeContentSettings.DefaultContent + " " + AlternativeContentFormatKeyword.PERCENTAGE + "}" + "%");
        private Font _font;
        private Color _foreColor;

    }

    /// <summary>
    /// Neither keyword carries its closing brace; code that builds a format from them, like the
    /// default above, appends "}" itself.
    /// </summary>
    internal static class AlternativeContentFormatKeyword
    {
        /// <summary>
        /// Holder of current zoom factor.
        /// </summary>
        public static readonly String ZOOMFACTOR = "{ZoomFactor";


        /// <summary>
        /// Holder of current zoom factor in percentage format.
        /// </summary>
        public static readonly String PERCENTAGE = "{Percentage";
    }
}
