using System.Drawing;
using C1.Win.Themes;
using C1.Win.DataFilter.Localization;
using C1.Framework;
using System.ComponentModel;

namespace C1.Win.DataFilter.Styles
{
    /// <summary>
    /// Provides base class for all “text” elements styles of GridDataFilter.
    /// </summary>
    /// <seealso cref="C1.Win.DataFilter.Styles.BasePropStyle" />
    public abstract class BaseTextElementStyle : BasePropStyle
    {
        /// <summary>
        /// Black must stay equal to the value in ResetForeColor so that a fresh style counts as
        /// default and is not serialized.
        /// </summary>
        internal BaseTextElementStyle()
        {
            ForeColor = Color.Black;
        }
        /// <summary>
        /// Gets or sets text font of element.
        /// </summary>
        [C1Description("Style.Font", "Gets or sets text font of element."), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Font Font
        {
            get { return (Font)GetProperty("Font"); }
            set { SetProperty(value, "Font"); }
        }
        /// <summary>
        /// Indicates whether Font should be serialized.
        /// </summary>
        /// <returns><c>true</c> if should be serialized; otherwise, <c>false</c>.</returns>
        protected bool ShouldSerializeFont()
        {
            return !IsDefaultProperty("Font");
        }
        /// <summary>
        /// Reset Font to default value.
        /// </summary>
        protected void ResetFont()
        {
            // The default font is null, so a style that was never given a font reports the
            // property as default and writes nothing.
            ResetProperty("Font", null);
        }
        /// <summary>
        /// Gets or sets the Color used to draw the text.
        /// </summary>
        /// <value>The Color used to draw the text.
        /// </value>
        [C1Description("Style.ForeColor", "Gets or sets the Color used to draw the text."), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color ForeColor
        {
            get { return (Color)GetProperty("ForeColor"); }
            set { SetProperty(value, "ForeColor"); }
        }
        /// <summary>
        /// Indicates whether ForeColor should be serialized.
        /// </summary>
        /// <returns><c>true</c> if should be serialized; otherwise, <c>false</c>.</returns>
        protected bool ShouldSerializeForeColor()
        {
            return !IsDefaultProperty("ForeColor");
        }
        /// <summary>
        /// Reset ForeColor to default value.
        /// </summary>
        protected void ResetForeColor()
        {
            ResetProperty("ForeColor", Color.Black);
        }
    }
}
