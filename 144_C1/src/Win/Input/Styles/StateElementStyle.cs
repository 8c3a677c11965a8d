/*
 * Holds the foreground, background and border colors for one visual state. It is the per-state
 * type used by the button, label, check-box text and drop-down item styles. Its Parent comes from
 * StateElementBaseStyle, so a Hot or Disabled instance resolves to its owner's Default or to a
 * same-named style reached through the owner. The public parameterless constructor satisfies the
 * new() constraint that ItemStyle needs to create its five states.
 */
using System.Drawing;
using C1.Framework;
using C1.Win.Themes;

namespace C1.Win.Input.Styles
{
    /// <summary>
    /// Represents single state element style.
    /// </summary>
    public class StateElementStyle : StateElementBaseStyle
    {
        #region Properties

        #region ForeColor

        /// <summary>
        /// Gets or sets the foreground color.
        /// </summary>
        [C1.Win.Input.Localization.C1Description("Style.ForeColor", "The System.Drawing.Color used to paint the text.")]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public System.Drawing.Color ForeColor
        {
            // No constructor in this class assigns ForeColor, so its first value is whatever the
            // inherited property store returns.
            get { return ((System.Drawing.Color)GetProperty("ForeColor")); }
            set { SetProperty(value, "ForeColor"); }
        }

        /// <exclude/>
        protected bool ShouldSerializeForeColor()
        {
            return !IsDefaultProperty("ForeColor");
        }

        /// <exclude/>
        protected void ResetForeColor()
        {
            ResetProperty("ForeColor");
        }

        #endregion ForeColor

        #region BackColor

        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        [C1.Win.Input.Localization.C1Description("Style.BackColor", "The System.Drawing.Color used to paint the background.")]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public new System.Drawing.Color BackColor
        {
            // When a BackBrushProvider is attached, its color wins over the stored one, so this
            // getter and ShouldSerializeBackColor can disagree.
            get { return ((BackBrushProvider != null) ? BackBrushProvider.BackColor : ((System.Drawing.Color)GetProperty("BackColor"))); }
            // Clearing the provider before storing the value makes the assigned color the one the
            // getter returns next.
            set { BackBrushProvider = null; SetProperty(value, "BackColor"); }
        }

        /// <exclude/>
        protected bool ShouldSerializeBackColor()
        {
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
        public virtual System.Drawing.Color BorderColor
        {
            // BorderColor has no provider override and is read straight from the store under
            // "BorderColor".
            get { return ((System.Drawing.Color)GetProperty("BorderColor")); }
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

        #region Public.

        /// <summary>
        /// Initialize a new instance of the <see cref="StateElementStyle"/> class.
        /// </summary>
        public StateElementStyle()
        {
        }

        #endregion
    }
}
