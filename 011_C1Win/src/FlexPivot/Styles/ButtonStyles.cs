using C1.Win.Themes;
using C1.Framework;
using System.Drawing;
using System.ComponentModel;
using C1.Win.FlexPivot.Slicer.Localization;

namespace C1.Win.FlexPivot.Styles
{
    /// <summary>
    /// For internal use only.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ButtonStyles : BaseC1FrameworkStyle, IButtonStyles
    {
        /// <summary>
        /// Each state gets its own ButtonStateStyle so that changing one state never changes
        /// another.
        /// </summary>
        internal ButtonStyles()
        {
            Corners = Corners.Empty;
            ForeColor = Color.Black;
            Margins = Thickness.Empty;
            Padding = Thickness.Empty;
            // The state setters are internal, so these four instances are the ones the designer
            // edits in place; they are never replaced from outside the assembly.
            Default = new ButtonStateStyle();
            Hot = new ButtonStateStyle();
            Pressed = new ButtonStateStyle();
            HotPressed = new ButtonStateStyle();
        }

        #region Properties
        /// <summary>Gets or sets color to draw the text.</summary>
        [C1Description("Style.ForeColor", "Color to draw the text.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color ForeColor
        {
            // Default is Color.Black, which ResetForeColor restores.
            get { return (Color)GetProperty("ForeColor"); }
            set { SetProperty(value, "ForeColor"); }
        }

        /// <summary>
        /// Determines whether ForeColor must be serialized.
        /// </summary>
        /// <returns>True if ForeColor is not default (so it must be serialized); otherwise false. </returns>
        protected bool ShouldSerializeForeColor()
        {
            return !IsDefaultProperty("ForeColor");
        }
        /// <summary>
        /// Resets the ForeColor to its default value.
        /// </summary>
        protected void ResetForeColor()
        {
            // Keep equal to the constructor value so a reset object counts as default.
            ResetProperty("ForeColor", Color.Black);
        }

        /// <summary>
        /// Padding between the element edges and its content.
        /// </summary>
        [C1Description("Style.Padding", "Padding between the element edges and its content.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Thickness Padding
        {
            get { return (Thickness)GetProperty("Padding"); }
            set { SetProperty(value, "Padding"); }
        }

        /// <summary>
        /// Determines whether Padding must be serialized.
        /// </summary>
        /// <returns>True if Padding is not default (so it must be serialized); otherwise false. </returns>
        protected bool ShouldSerializePadding()
        {
            return !IsDefaultProperty("Padding");
        }
        /// <summary>
        /// Resets the Padding to its default value.
        /// </summary>
        protected void ResetPadding()
        {
            // Thickness.Empty is both the constructor value and the reset value.
            ResetProperty("Padding", Thickness.Empty);
        }

        /// <summary>
        /// Margins around the element.
        /// </summary>
        [C1Description("Style.Margins", "Margins around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Thickness Margins
        {
            get { return (Thickness)GetProperty("Margins"); }
            set { SetProperty(value, "Margins"); }
        }

        /// <summary>
        /// Determines whether Margins must be serialized.
        /// </summary>
        /// <returns>True if Margins is not default (so it must be serialized); otherwise false. </returns>
        protected bool ShouldSerializeMargins()
        {
            return !IsDefaultProperty("Margins");
        }
        /// <summary>
        /// Resets the Margins to its default value.
        /// </summary>
        protected void ResetMargins()
        {
            // Thickness.Empty is both the constructor value and the reset value.
            ResetProperty("Margins", Thickness.Empty);
        }

        /// <summary>
        /// Radii of the element's corners.
        /// </summary>
        [C1Description("Style.Corners", "Radii of the element's corners.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Corners Corners
        {
            get { return (Corners)GetProperty("Corners"); }
            set { SetProperty(value, "Corners"); }
        }

        /// <summary>
        /// Determines whether Corners must be serialized.
        /// </summary>
        /// <returns>True if Corners is not default (so it must be serialized); otherwise false. </returns>
        protected bool ShouldSerializeCorners()
        {
            return !IsDefaultProperty("Corners");
        }
        /// <summary>
        /// Resets the Corners to its default value.
        /// </summary>
        protected void ResetCorners()
        {
            // Corners.Empty is both the constructor value and the reset value.
            ResetProperty("Corners", Corners.Empty);
        }

        /// <summary>
        /// Gets or sets style of element in the default state.
        /// </summary>
        [C1Description("ButtonStyles.Default", "Style of element in the default state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IButtonStateStyles Default
        {
            // Content visibility makes the designer serialize the members of this state object,
            // not the object itself.
            get { return (IButtonStateStyles)GetProperty("Default"); }
            internal set { SetProperty(value, "Default"); }
        }
        /// <summary>
        /// Determines whether Default must be serialized.
        /// </summary>
        /// <returns>True if Default is not default (so it must be serialized); otherwise false. </returns>
        protected bool ShouldSerializeDefault()
        {
            // The cast assumes the stored value is a ButtonStateStyle, which the constructor
            // guarantees; any other IButtonStateStyles would throw here.
            return !((ButtonStateStyle)Default).IsDefault;
        }
        /// <summary>
        /// Resets the Default to its default value.
        /// </summary>
        protected void ResetDefault()
        {
            ((ButtonStateStyle)Default).Reset();
        }

        /// <summary>
        /// Gets or sets style of pressed element when the cursor is over it.
        /// </summary>
        [C1Description("Style.Hot", "Style of pressed element when the cursor is over it.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IButtonStateStyles Hot
        {
            get { return (IButtonStateStyles)GetProperty("Hot"); }
            internal set { SetProperty(value, "Hot"); }
        }
        /// <summary>
        /// Determines whether Hot must be serialized.
        /// </summary>
        /// <returns>True if Hot is not default (so it must be serialized); otherwise false. </returns>
        protected bool ShouldSerializeHot()
        {
            // The state is saved only if any of its own values differ from their defaults.
            return !((ButtonStateStyle)Hot).IsDefault;
        }
        /// <summary>
        /// Resets the Hot to its default value.
        /// </summary>
        protected void ResetHot()
        {
            ((ButtonStateStyle)Hot).Reset();
        }

        /// <summary>
        /// Style of pressed element.
        /// </summary>
        [C1Description("Style.Pressed", "Style of pressed element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IButtonStateStyles Pressed
        {
            get { return (IButtonStateStyles)GetProperty("Pressed"); }
            internal set { SetProperty(value, "Pressed"); }
        }
        /// <summary>
        /// Determines whether Pressed must be serialized.
        /// </summary>
        /// <returns>True if Pressed is not default (so it must be serialized); otherwise false. </returns>
        protected bool ShouldSerializePressed()
        {
            // The same cast rule applies: Pressed must hold a ButtonStateStyle.
            return !((ButtonStateStyle)Pressed).IsDefault;
        }
        /// <summary>
        /// Resets the Pressed to its default value.
        /// </summary>
        protected void ResetPressed()
        {
            ((ButtonStateStyle)Pressed).Reset();
        }

        /// <summary>
        /// Gets or sets style of pressed element when the cursor is over it.
        /// </summary>
        [C1Description("Style.HotPressed", "Style of pressed element when the cursor is over it.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IButtonStateStyles HotPressed
        {
            // The description matches Hot's wording, but this value is stored under its own key,
            // "HotPressed".
            get { return (IButtonStateStyles)GetProperty("HotPressed"); }
            internal set { SetProperty(value, "HotPressed"); }
        }
        /// <summary>
        /// Determines whether HotPressed must be serialized.
        /// </summary>
        /// <returns>True if HotPressed is not default (so it must be serialized); otherwise false. </returns>
        protected bool ShouldSerializeHotPressed()
        {
            // The same cast rule applies: HotPressed must hold a ButtonStateStyle.
            return !((ButtonStateStyle)HotPressed).IsDefault;
        }
        /// <summary>
        /// Resets the HotPressed to its default value.
        /// </summary>
        protected void ResetHotPressed()
        {
            ((ButtonStateStyle)HotPressed).Reset();
        }
        #endregion
    }
}
