using C1.Win.DataFilter.Localization;
using C1.Win.Themes;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.DataFilter.Styles
{
    /// <summary>
    /// Represents an element style that inherits from <see cref="BaseC1FrameworkStyle"/>.
    /// </summary>
    public abstract class BaseDropDownSubItemStyle : BaseC1FrameworkStyle
    {
        /// <summary>
        /// Sub-state style, such as hover, for drop-down items. Its defaults must match
        /// ResetForeColor and ResetBackColor.
        /// </summary>
        internal BaseDropDownSubItemStyle()
        {
            ForeColor = Color.Black;
            BackColor = Color.Empty;
        }

        #region ** BackBrushProvider
        /// <summary>
        /// Copies into the existing provider, which must be non-null. Assigning BackColor sets the
        /// provider to null.
        /// </summary>
        internal void SetBackBrush(C1.Framework.BackgroundBrushProvider bbp)
        {
            (BackBrushProvider ?? (BackBrushProvider = new C1.Framework.BackgroundBrushProvider())).Copy(bbp); // created when there is none
        }
        #endregion

        #region ** Properties

        /// <summary>
        /// Gets or sets the System.Drawing.Color used to draw the text.
        /// </summary>
        [C1Description("Style.ForeColor", "Gets or sets the System.Drawing.Color used to draw the text.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color ForeColor
        {
            get
            {
                return (Color)this.GetProperty("ForeColor");
            }
            set
            {
                this.SetProperty(value, "ForeColor");
            }
        }
        /// <summary>
        /// Gets a value indicating whether <see cref="ForeColor"/> should be persisted.
        /// </summary>
        /// <returns>
        /// True if the property value has changed from its default; otherwise, false.
        /// </returns>
        protected bool ShouldSerializeForeColor()
        {
            return !IsDefaultProperty("ForeColor");
        }
        /// <summary>
        /// Resets value <see cref="ForeColor"/> to its default value.
        /// </summary>
        protected void ResetForeColor()
        {
            ResetProperty("ForeColor", Color.Black);
        }

        /// <summary>
        /// Gets or sets the System.Drawing.Color used to paint the background.
        /// </summary>
        [C1Description("Style.BackColor", "Gets or sets the System.Drawing.Color used to paint the background.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color BackColor
        {
            // A brush provider, when set, overrides the stored colour.
            get
            {
                return BackBrushProvider != null
                    ? BackBrushProvider.BackColor
                    : (Color)this.GetProperty("BackColor");
            }
            set
            {
                // Dropping the provider makes the plain colour the one that shows.
                BackBrushProvider = null;
                SetProperty(value, "BackColor");
            }
        }
        /// <summary>
        /// Gets a value indicating whether <see cref="BackColor"/> should be persisted.
        /// </summary>
        /// <returns>
        /// True if the property value has changed from its default; otherwise, false.
        /// </returns>
        protected bool ShouldSerializeBackColor()
        {
            // Serialised only when different from the default stored for "BackColor".
            return !IsDefaultProperty("BackColor");
        }
        /// <summary>
        /// Resets value <see cref="BackColor"/> to its default value.
        /// </summary>
        protected void ResetBackColor()
        {
            ResetProperty("BackColor", Color.Empty);
        }
        #endregion
    }
}
