using C1.Framework;
using C1.Win.DataFilter.Localization;
using C1.Win.Themes;
using System.Drawing;
using System.ComponentModel;

namespace C1.Win.DataFilter.Styles
{
    /// <summary>
    /// Provides base class for ”scroll” elements styles of GridDataFilter.
    /// </summary>
    /// <seealso cref="C1.Win.Themes.BaseC1FrameworkStyle" />
    public abstract class BaseScrollStyle : BaseC1FrameworkStyle
    {
        /// <summary>
        /// The property descriptions are handed to the base style together with a null first
        /// argument, and the defaults are set only after the base has been built.
        /// </summary>
        internal BaseScrollStyle(params StyledPropertyInfo[] props)
            : base(null, props)
        {
            BackColor = Color.Empty;
            BorderColor = Color.Black;
        }

        internal void SetBackBrush(C1.Framework.BackgroundBrushProvider bbp)
        {
            // Copies the settings into the existing provider rather than swapping the reference.
            (base.BackBrushProvider ?? (base.BackBrushProvider = new C1.Framework.BackgroundBrushProvider())).Copy(bbp); // created when there is none
        }

        /// <summary>
        /// Gets or sets the Color used to paint the background.
        /// </summary>
        /// <value>The Color used to draw the background.
        /// </value>
        [C1Description("Style.BackColor", "Gets or sets the Color used to paint the background."), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color BackColor
        {
            // A non-null brush provider overrides the stored color, so setting BackColor has to
            // clear it for the new value to be seen.
            get { return (BackBrushProvider != null) ? BackBrushProvider.BackColor : (Color)GetProperty("BackColor"); }
            set
            {
                // Without this step an explicit color would be hidden behind the provider's color.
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
            return !IsDefaultProperty("BackColor");
        }
        /// <summary>
        /// Reset BackColor to default value.
        /// </summary>
        protected void ResetBackColor()
        {
            // Must match the Color.Empty set in the constructor, or a freshly built style would
            // count as changed.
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
