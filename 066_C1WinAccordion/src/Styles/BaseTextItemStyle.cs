using System.ComponentModel;
using System.Drawing;
using C1.Framework;
using C1.Win.Accordion.Localization;
using C1.Win.Themes;

namespace C1.Win.Accordion.Styles
{
    /// <summary>
    /// C1Accordion text item style.
    /// </summary>
    public abstract class BaseTextItemStyle : BaseItemStyle
    {
        // Constructor
        internal BaseTextItemStyle()
        {
        }

        /// <summary>
        /// Gets or sets the Color used to draw the text.
        /// </summary>
        [C1Description("Style.ForeColor")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color ForeColor
        {
            get { return (Color)GetProperty("ForeColor"); }
            set { SetProperty(value, "ForeColor"); }
        }

        /// <summary>
        /// Indicates whether the <see cref="ForeColor"/> property should be persisted.
        /// </summary>
        /// <returns>A value indicating whether the <see cref="ForeColor"/> property should be persisted.</returns>
        protected bool ShouldSerializeForeColor()
        {
            return !IsDefaultProperty("ForeColor");
        }

        /// <summary>
        /// Resets the <see cref="ForeColor"/> property to its default value.
        /// </summary>
        protected void ResetForeColor()
        {
            ResetProperty("ForeColor", Color.Black);
        }
        /// <summary>
        /// A missing ForeColor becomes black, the same as the reset value.
        /// </summary>
        protected override object OnGetUninitializedProperty(string name)
        {
            if (name == "ForeColor")
            {
                return Color.Black;
            }
            return base.OnGetUninitializedProperty(name);
        }
    }
}
