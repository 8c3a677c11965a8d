using System.Drawing;
using C1.Win.Themes;
using C1.Win.DataFilter.Localization;
using C1.Framework;
using System.ComponentModel;

namespace C1.Win.DataFilter.Styles
{
    /// <summary>
    ///  Contains style information to be used in GridDataFilter element.
    /// </summary>
    /// <seealso cref="C1.Win.Themes.BaseC1FrameworkStyle" />
    public abstract class BaseSubItemStyle : BaseC1FrameworkStyle
    {
        /// <summary>
        /// Ctor.
        /// </summary>
        internal BaseSubItemStyle()
            : base()
        {
            // These constructor values must match the defaults passed to ResetForeColor,
            // ResetBackColor and ResetBorderColorr, or a reset leaves the property reading as
            // non-default and the designer serializes it.
            ForeColor = Color.Black;
            BackColor = Color.Empty;
            BorderColor = Color.Black;
        }

        /// <summary>
        /// Copies the given provider's settings into the existing one instead of replacing it, so
        /// this style keeps its own provider object.
        /// </summary>
        internal void SetBackBrush(C1.Framework.BackgroundBrushProvider bbp)
        {
            (base.BackBrushProvider ?? (base.BackBrushProvider = new C1.Framework.BackgroundBrushProvider())).Copy(bbp); // created when there is none
        }
        /// <summary>
        /// Gets or sets the Color used to draw the text.
        /// </summary>
        /// <value>The Color used to draw the text.</value>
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
        /// <summary>
        /// Gets or sets the Color used to paint the background.
        /// </summary>
        /// <value>The Color used to draw the background.
        /// </value>
        [C1Description("Style.BackColor", "Gets or sets the Color used to paint the background."), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color BackColor
        {
            // While a background brush provider is set, its color wins over the stored BackColor
            // value, so the stored value is only read once the provider is null.
            get { return (BackBrushProvider != null) ? BackBrushProvider.BackColor : (Color)GetProperty("BackColor"); }
            set
            {
                // Clearing the provider first makes an explicit color take effect, because the
                // getter would otherwise keep returning the provider's color.
                BackBrushProvider = null;
                SetProperty(value, "BackColor");
            }
        }
        /// <summary>
        /// Indicates whether BackColor should be serialized.
        /// </summary>
        /// <returns><c>true</c> if should be serialized; otherwise, <c>false</c>.</returns>
        protected bool ShouldSerializeBackColor()
        {
            // With a brush provider present, this still compares only the stored value, so a color
            // coming from the provider alone is not serialized here.
            return !IsDefaultProperty("BackColor");
        }
        /// <summary>
        /// Reset BackColor to default value.
        /// </summary>
        protected void ResetBackColor()
        {
            // Color.Empty is the default here, leaving the background unpainted by this style
            // unless a color or brush is given.
            ResetProperty("BackColor", Color.Empty);
        }
        /// <summary>
        /// Gets or sets the Color used to draw the border around the element.
        /// </summary>
        /// <value>The Color used to draw a border around the element.
        /// </value>
        [C1Description("Style.BorderColor", "Gets or sets the Color used to draw the border around the element."), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color BorderColor
        {
            get { return (Color)GetProperty("BorderColor"); }
            set { SetProperty(value, "BorderColor"); }
        }
        /// <summary>
        /// Indicates whether BorderColor should be serialized.
        /// </summary>
        /// <returns><c>true</c> if should be serialized; otherwise, <c>false</c>.</returns>
        protected bool ShouldSerializeBorderColor()
        {
            return !IsDefaultProperty("BorderColor");
        }
        /// <summary>
        /// Reset BorderColor to default value.
        /// </summary>
        protected void ResetBorderColorr()
        {
            ResetProperty("BorderColor", Color.Black);
        }
    }
}
