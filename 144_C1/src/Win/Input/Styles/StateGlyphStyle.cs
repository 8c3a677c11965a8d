using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.InteropServices;

using C1.Win.Themes;
using C1.Framework;
using C1.Win.Input.Localization;

namespace C1.Win.Input.Styles
{
    /// <summary>
    /// Provides style for glyph element.
    /// </summary>
    [ComVisible(false)]
    public class StateGlyphStyle : StateElementBaseStyle
    {
        #region ForeColor

        /// <summary>
        /// Gets or sets the color of the element's text.
        /// </summary>
        [C1Description("Style.ForeColor", "The System.Drawing.Color used to paint the text.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public System.Drawing.Color ForeColor
        {
            // The cast is unchecked, so whatever SetProperty stored under this key must be a
            // Color; a value of another type throws here on read.
            get { return (System.Drawing.Color)GetProperty("ForeColor"); }
            set { SetProperty(value, "ForeColor"); }
        }

        /// <summary>
        /// Indicates whether the ForeColor property should be persisted.
        /// </summary>
        protected bool ShouldSerializeForeColor() { return !IsDefaultProperty("ForeColor"); }

        /// <summary>
        /// Resets the ForeColor property.
        /// </summary>
        protected void ResetForeColor() { ResetProperty("ForeColor"); }

        #endregion ForeColor

        #region BackColor

        /// <summary>
        /// Gets or sets the background color of the element.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("Style.BackColor", "The System.Drawing.Color used to paint the background.")]
        public new System.Drawing.Color BackColor
        {
            // A brush provider takes precedence, so the stored BackColor is only reported while no
            // provider is attached.
            get
            {
                if (BackBrushProvider != null)
                {
                    return BackBrushProvider.BackColor;
                }

                return (System.Drawing.Color) GetProperty("BackColor");
            }
            set
            {
                // Clearing the provider first makes the new color the one the getter reports;
                // without this step the old provider's color would still be returned.
                BackBrushProvider = null;
                // The provider is cleared even when the value equals the current color, so
                // assigning BackColor always drops a brush provider.
                SetProperty(value, "BackColor");
            }
        }

        /// <summary>
        /// Indicates whether the BackColor property should be persisted.
        /// </summary>
        protected bool ShouldSerializeBackColor() { return !IsDefaultProperty("BackColor"); }

        /// <summary>
        /// Resets the BackColor property.
        /// </summary>
        protected void ResetBackColor() { ResetProperty("BackColor"); }

        #endregion BackColor
    }
}
