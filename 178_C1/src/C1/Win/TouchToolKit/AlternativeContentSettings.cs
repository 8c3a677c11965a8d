using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.ComponentModel;
using System.Drawing;
using System.Runtime;
using C1.Win.TouchToolKit.Localization;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Describes the display properties of the ToolTip.
    /// </summary>
    [TypeConverterAttribute(typeof(AlternativeContentSettingsTypeConverter))]
    public class AlternativeContentSettings
    {
        #region ** fields

        /// <summary>
        /// The default builds the percentage keyword with its closing brace and a percent sign,
        /// after the localized prefix.
        /// </summary>
        private string _format = DesignStrings.AlternativeContentSettings.DefaultContent
 + " " + FormatKeywords.PercentageKeyword + "}%";
        private Font _font;
        private Color _color;
        #endregion

        #region ** properties

        /// <summary>
        /// Gets or sets the format of displayed text when gesture zooming. 
        /// This property accepts values that wrapped with { } , such as "{ZoomFactor}"
        /// or "{Percentage}" to format ViewPortZoomFactor. 
        /// Also can accept a combination which consists of the prefix, the keyword wrapped in { }, and the suffix.
        /// Accepted keywords:
        /// {ZoomFactor}: will format the ViewPortZoomFactor with two decimal digits.
        /// {Percentage}: will format ViewPortZoomFactor into a percentage the integral. For example,{Percentage}%
        /// To describe a value which is wrapped in { }, { and } both need to be doubled.
        /// </summary>
        [
          TypeConverter(typeof(AlternativeContentFormatTypeConverter)),
          C1Description("AlternativeContentSettings.Format", "Represents the format of displayed text when gesture zooming."), 
          NotifyParentProperty(true),
          C1Category("Appearance")
        ]
        public string Format
        {
            get
            {
                return this._format;
            }
            set
            {
                // Formatting a sample value first makes an invalid format throw here, before the
                // stored value changes.
                FormatParser.Format(value, 1.0f);
                _format = value;
            }
        }

        /// <summary>
        /// Gets or sets the font of alternative content preview text when gesture zooming.
        /// </summary>
        [
          C1Description("AlternativeContentSettings.Font", "Represents the font of alternative content preview text when gesture zooming."), 
          C1Category("Appearance"), NotifyParentProperty(true), 
          DefaultValue(null)
        ]
        public Font Font
        {
            get
            {
                return _font;
            }
            set
            {
                _font = value;
            }
        }

        /// <summary>
        /// Gets or sets the color of displayed text when gesture zooming.
        /// </summary>
        [
          C1Description("AlternativeContentSettings.ForeColor", "Represents the color of displayed text when gesture zooming."), 
          C1Category("Appearance"), NotifyParentProperty(true), 
          DefaultValue(typeof(Color), "")
        ]
        public Color ForeColor
        {
            get
            {
                return _color;
            }
            set
            {
                _color = value;
            }
        }

        private bool ShouldSerializeFormat()
        {
            // Only a format different from the default is written by the designer; it must match
            // the default built above.
            return string.Compare(_format, DesignStrings.AlternativeContentSettings.DefaultContent + " " + FormatKeywords.PercentageKeyword + "}%") != 0;
        }

        private void ResetFormat()
        {
            _format = DesignStrings.AlternativeContentSettings.DefaultContent + " " + FormatKeywords.PercentageKeyword + "}%";
        }
        #endregion
    }
}
