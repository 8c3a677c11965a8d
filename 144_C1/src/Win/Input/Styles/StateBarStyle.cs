/*
 * Carries the border and background colors for a bar element. From StateElementBaseStyle it
 * inherits the Parent lookup that links a state to its owner's Default or to a same-named style
 * further up.
 */
using C1.Framework;
using C1.Win.Themes;
using System.Drawing;

namespace C1.Win.Input.Styles
{
    /// <summary>
    /// Represents the style of Bar of Control.
    /// </summary>
    public class StateBarStyle : StateElementBaseStyle
    {
        #region Properties

        #region BorderColor

        /// <summary>
        /// Gets or sets the border color.
        /// </summary>
        [C1.Win.Input.Localization.C1Description("Style.BorderColor", "The System.Drawing.Color used to draw the border around the element.")]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public virtual System.Drawing.Color BorderColor
        {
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

        #region BackColor

        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        [C1.Win.Input.Localization.C1Description("Style.BackColor", "The System.Drawing.Color used to paint the background.")]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public new System.Drawing.Color BackColor
        {
            // An attached BackBrushProvider overrides the stored color. The setter detaches it
            // first, so an assigned color is what the getter returns afterward.
            get { return ((BackBrushProvider != null) ? BackBrushProvider.BackColor : ((System.Drawing.Color)GetProperty("BackColor"))); }
            set { BackBrushProvider = null; SetProperty(value, "BackColor"); }
        }

        /// <exclude/>
        protected bool ShouldSerializeBackColor()
        {
            // Checks only the stored value, so a color supplied by a brush provider is not
            // serialized by the designer.
            return !IsDefaultProperty("BackColor");
        }

        /// <exclude/>
        protected void ResetBackColor()
        {
            ResetProperty("BackColor");
        }

        #endregion BackColor

        #endregion
    }
}
