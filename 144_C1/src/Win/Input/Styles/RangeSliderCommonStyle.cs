using C1.Framework;
using C1.Win.Input.Localization;
using C1.Win.Themes;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.InteropServices;

namespace C1.Win.Input.Styles
{
    /// <summary>
    /// Represents a style with main element states.
    /// </summary>
    [ComVisible(false)]
    public class RangeSliderCommonStyle : BaseC1FrameworkStyle
    {
        /// <summary>
        /// Every property starts as Empty, so whatever IsDefaultProperty compares against is the
        /// baseline the designer uses when it decides what to save.
        /// </summary>
        internal RangeSliderCommonStyle()
        {
            // Empty thickness and corners mean no padding, margin, border or rounding until a
            // theme or the user sets them.
            Padding = Thickness.Empty;
            Margins = Thickness.Empty;
            // The BackColor setter runs here, so it also clears any brush provider when the object
            // is built.
            BackColor = System.Drawing.Color.Empty;
            BorderColor = System.Drawing.Color.Empty;
            Border = Thickness.Empty;
            Corners = Corners.Empty;
        }

        #region Padding

        /// <summary>
        /// Gets or sets padding of the element.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("Style.Padding", "The thickness of the padding between the element edges and its content.")]
        public Thickness Padding
        {
            // The value is stored boxed and cast back on read; only Thickness values may be stored
            // under this key.
            get { return (Thickness)GetProperty("Padding"); }
            set { SetProperty(value, "Padding"); }
        }

        /// <summary>
        /// Indicates whether the Padding property should be persisted.
        /// </summary>
        protected bool ShouldSerializePadding() { return !IsDefaultProperty("Padding"); }

        /// <summary>
        /// Resets the Padding property.
        /// </summary>
        protected void ResetPadding() { ResetProperty("Padding"); }

        #endregion Padding
        #region Margins

        /// <summary>
        /// Gets or sets margins of the element.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("Style.Margins", "The thickness of the margins around the element.")]
        public Thickness Margins
        {
            get { return (Thickness)GetProperty("Margins"); }
            set { SetProperty(value, "Margins"); }
        }

        /// <summary>
        /// Indicates whether the Margins property should be persisted.
        /// </summary>
        protected bool ShouldSerializeMargins() { return !IsDefaultProperty("Margins"); }

        /// <summary>
        /// Resets the Margins property.
        /// </summary>
        protected void ResetMargins() { ResetProperty("Margins"); }

        #endregion Margins
        #region BackColor
        /// <summary>
        /// Gets or sets the background color of the element.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("Style.BackColor", "The System.Drawing.Color used to paint the background.")]
        public new System.Drawing.Color BackColor
        {
            // When a brush provider is set, its color is reported and the stored property is not
            // read.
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
                // Clearing the provider makes the stored color visible through the getter again.
                BackBrushProvider = null;
                // The color is stored even when it is Empty; ShouldSerializeBackColor then decides
                // by comparing against the default.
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
        #region BorderColor

        /// <summary>
        /// Gets or sets the border color.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("Style.BorderColor", "The System.Drawing.Color used to draw the border around the element.")]
        public virtual System.Drawing.Color BorderColor
        {
            // The property is virtual, so a subclass can replace how the border color is read
            // without touching the stored key.
            get { return (System.Drawing.Color)GetProperty("BorderColor"); }
            set { SetProperty(value, "BorderColor"); }
        }

        /// <summary>
        /// Indicates whether the BorderColor property should be persisted.
        /// </summary>
        protected bool ShouldSerializeBorderColor() { return !IsDefaultProperty("BorderColor"); }

        /// <summary>
        /// Resets the BorderColor property.
        /// </summary>
        protected void ResetBorderColor() { ResetProperty("BorderColor"); }
        #endregion BorderColor
        #region Border

        /// <summary>
        /// Gets or sets border of the element.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("Style.Border", "The thickness of the border around the element.")]
        public Thickness Border
        {
            // Border here is a Thickness, which allows a separate width for each side, unlike the
            // single int border on the bar style.
            get { return (Thickness)GetProperty("Border"); }
            set { SetProperty(value, "Border"); }
        }

        /// <summary>
        /// Indicates whether the Border property should be persisted.
        /// </summary>
        protected bool ShouldSerializeBorder() { return !IsDefaultProperty("Border"); }

        /// <summary>
        /// Resets the Border property.
        /// </summary>
        protected void ResetBorder() { ResetProperty("Border"); }

        #endregion Border
        #region Corners

        /// <summary>
        /// Gets or sets Corners of the element.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("Style.Corners", "The radii of the element corners.")]
        public Corners Corners
        {
            // Corners holds the corner radii; Empty means square corners.
            get { return (Corners)GetProperty("Corners"); }
            set { SetProperty(value, "Corners"); }
        }

        /// <summary>
        /// Indicates whether the Corners property should be persisted.
        /// </summary>
        protected bool ShouldSerializeCorners() { return !IsDefaultProperty("Corners"); }

        /// <summary>
        /// Resets the Corners property.
        /// </summary>
        protected void ResetCorners() { ResetProperty("Corners"); }

        #endregion Corners
    }
}
