using System.ComponentModel;
using System.Drawing;
using C1.Framework;
using C1.Win.Accordion.Localization;
using C1.Win.Themes;

namespace C1.Win.Accordion.Styles
{
    /// <summary>
    /// Base ScrollBar style.
    /// </summary>
    public abstract class BaseScrollStyle : BaseC1FrameworkStyle
    {
        /// <summary>
        /// This passes a null name and the given property list to the base style.
        /// </summary>
        internal BaseScrollStyle(params StyledPropertyInfo[] props) : base((string)null, props)
        {
            BackColor = Color.Empty;
            BorderColor = Color.Black;
        }

        internal void SetBackBrush(BackgroundBrushProvider bbp)
        {
            (BackBrushProvider ?? (BackBrushProvider = new BackgroundBrushProvider())).Copy(bbp);
        }

        /// <summary>
        /// Gets or sets the Color used to paint the background.
        /// </summary>
        [C1Description("Style.BackColor")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color BackColor
        {
            // When a brush provider exists, the color comes from the brush. Setting BackColor
            // removes the brush, so the set value is then read from the property.
            get { return BackBrushProvider != null ? BackBrushProvider.BackColor: (Color)GetProperty("BackColor"); }
            set
            {
                BackBrushProvider = null;
                SetProperty(value, "BackColor");
            }
        }

        /// <summary>
        /// Indicates whether the <see cref="BackColor"/> property should be persisted.
        /// </summary>
        /// <returns>A value indicating whether the <see cref="BackColor"/> property should be persisted.</returns>
        protected bool ShouldSerializeBackColor()
        {
            return !IsDefaultProperty("BackColor");
        }

        /// <summary>
        /// Resets the <see cref="BackColor"/> property to its default value.
        /// </summary>
        protected void ResetBackColor()
        {
            // A reset restores Color.Empty, which matches the constructor's value.
            ResetProperty("BackColor", Color.Empty);
        }

        /// <summary>
        /// Gets or sets the Color used to draw the border around the element.
        /// </summary>
        [C1Description("Style.BorderColor")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color BorderColor
        {
            get { return (Color)GetProperty("BorderColor"); }
            set { SetProperty(value, "BorderColor"); }
        }

        /// <summary>
        /// Indicates whether the <see cref="BorderColor"/> property should be persisted.
        /// </summary>
        /// <returns>A value indicating whether the <see cref="BorderColor"/> property should be persisted.</returns>
        protected bool ShouldSerializeBorderColor()
        {
            return !IsDefaultProperty("BorderColor");
        }

        /// <summary>
        /// Resets the <see cref="BorderColor"/> property to its default value.
        /// </summary>
        protected void ResetBorderColor()
        {
            ResetProperty("BorderColor", Color.Black);
        }
    }
}
