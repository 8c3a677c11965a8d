/*
 * Holds the background and border colors for a drop-down part. Both start as Color.Empty, and each
 * has its own designer serialize and reset hooks.
 */
using System.Drawing;
using C1.Win.Themes;
using C1.Framework;

namespace C1.Win.Input.Styles
{
    /// <summary>
    /// Represents style for drop down part of control.
    /// </summary>
    public class DropDownStyle : BaseC1FrameworkStyle
    {
        #region Constructors

        internal protected DropDownStyle()
        {
            BackColor = Color.Empty;
            BorderColor = Color.Empty;
        }

        #endregion

        #region Properties

        #region BackColor

        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        [C1.Win.Input.Localization.C1Description("Style.BackColor", "The System.Drawing.Color used to paint the background.")]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public new Color BackColor
        {
            // When a BackBrushProvider is attached, its color takes precedence over the stored
            // BackColor. The getter can therefore return a value that differs from the one
            // ShouldSerializeBackColor examines.
            get { return ((BackBrushProvider != null) ? BackBrushProvider.BackColor : ((Color)GetProperty("BackColor"))); }
            // Assigning a color first detaches any brush provider. Without that step, the getter
            // would keep returning the provider's color and the assignment would have no visible
            // effect.
            set { BackBrushProvider = null; SetProperty(value, "BackColor"); }
        }

        /// <exclude/>
        protected bool ShouldSerializeBackColor()
        {
            // Looks only at the stored value, not at BackBrushProvider, so a color that comes from
            // a provider is not written by the designer.
            return !IsDefaultProperty("BackColor");
        }

        /// <exclude/>
        protected void ResetBackColor()
        {
            ResetProperty("BackColor");
        }

        #endregion BackColor

        #region BorderColor

        /// <summary>
        /// Gets or sets the border color.
        /// </summary>
        [C1.Win.Input.Localization.C1Description("Style.BorderColor", "The System.Drawing.Color used to draw the border around the element.")]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public virtual Color BorderColor
        {
            get { return ((Color)GetProperty("BorderColor")); }
            set { SetProperty(value, "BorderColor"); }
        }

        /// <exclude/>
        protected bool ShouldSerializeBorderColor()
        {
            return !IsDefaultProperty("BorderColor");
        }

        /// <exclude/>
        protected void ResetBorderColor()
        {
            ResetProperty("BorderColor");
        }

        #endregion BorderColor

        #endregion
    }
}
