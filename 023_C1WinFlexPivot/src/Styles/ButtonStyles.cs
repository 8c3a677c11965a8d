using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.FlexPivot.Slicer.Localization;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.FlexPivot.Styles
{
    /// <summary>
    /// Defines the appearance of button elements.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ButtonStyles : BaseC1FrameworkStyle, IButtonStyles
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ButtonStyles"/> class.
        /// </summary>
        internal ButtonStyles()
        {
            // These match the values passed to the Reset methods below, so a fresh instance counts
            // as default.
            Corners = Corners.Empty;
            ForeColor = Color.Black;
            Margins = Thickness.Empty;
            Padding = Thickness.Empty;

            // Each state gets its own ButtonStateStyle instance, so changing Hot does not affect
            // Default.
            Default = new ButtonStateStyle();
            Hot = new ButtonStateStyle();
            Pressed = new ButtonStateStyle();
            HotPressed = new ButtonStateStyle();
        }

        #region - ForeColor

        /// <summary>
        /// Gets or sets a color to draw the text.
        /// </summary>
        [C1Description("Style.ForeColor", "Color to draw the text.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color ForeColor
        {
            get { return (Color)GetProperty(nameof(ForeColor)); }
            set { SetProperty(value, nameof(ForeColor)); }
        }

        /// <summary>
        /// Determines if ForeColor should be preserved at design time.
        /// </summary>
        protected bool ShouldSerializeForeColor()
        {
            return !IsDefaultProperty(nameof(ForeColor));
        }

        /// <summary>
        /// Restores the users options to their default state.
        /// </summary>
        protected void ResetForeColor()
        {
            ResetProperty(nameof(ForeColor), Color.Black);
        }
        #endregion

        #region - Padding

        /// <summary>
        /// Gets or sets a padding between the element edges and its content.
        /// 
        /// This padding is applied inside the Margins.
        /// </summary>
        [C1Description("Style.Padding", "Padding between the element edges and its content.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Thickness Padding
        {
            get { return (Thickness)GetProperty(nameof(Padding)); }
            set { SetProperty(value, nameof(Padding)); }
        }

        /// <summary>
        /// Determines if Padding should be preserved at design time.
        /// </summary>
        protected bool ShouldSerializePadding()
        {
            return !IsDefaultProperty(nameof(Padding));
        }

        /// <summary>
        /// Restores the users options to their default state.
        /// </summary>
        protected void ResetPadding()
        {
            ResetProperty(nameof(Padding), Thickness.Empty);
        }
        #endregion

        #region - Margins

        /// <summary>
        /// Gets or sets a margins around the element.
        /// </summary>
        [C1Description("Style.Margins", "Margins around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Thickness Margins
        {
            get { return (Thickness)GetProperty(nameof(Margins)); }
            set { SetProperty(value, nameof(Margins)); }
        }

        /// <summary>
        /// Determines if Margins should be preserved at design time.
        /// </summary>
        protected bool ShouldSerializeMargins()
        {
            return !IsDefaultProperty(nameof(Margins));
        }

        /// <summary>
        /// Restores the users options to their default state.
        /// </summary>
        protected void ResetMargins()
        {
            ResetProperty(nameof(Margins), Thickness.Empty);
        }
        #endregion

        #region - Corners

        /// <summary>
        /// Gets or sets the radii of the element's corners.
        /// </summary>
        [C1Description("Style.Corners", "Radii of the element's corners.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Corners Corners
        {
            get { return (Corners)GetProperty(nameof(Corners)); }
            set { SetProperty(value, nameof(Corners)); }
        }

        /// <summary>
        /// Determines if Corners should be preserved at design time.
        /// </summary>
        protected bool ShouldSerializeCorners()
        {
            return !IsDefaultProperty(nameof(Corners));
        }

        /// <summary>
        /// Restores the users options to their default state.
        /// </summary>
        protected void ResetCorners()
        {
            ResetProperty(nameof(Corners), Corners.Empty);
        }
        #endregion

        #region - State Styles

        /// <summary>
        /// Gets a style for element in the default state.
        /// </summary>
        [C1Description("ButtonStyles.Default", "Style of element in the default state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IButtonStateStyles Default
        {
            // The setter is internal, so callers can change the parts of a state style but cannot
            // replace the object. The designer serializes it by content.
            get { return (IButtonStateStyles)GetProperty(nameof(Default)); }
            internal set { SetProperty(value, nameof(Default)); }
        }

        /// <summary>
        /// Determines if Default should be preserved at design time.
        /// </summary>
        protected bool ShouldSerializeDefault()
        {
            // The state styles are cast to ButtonStateStyle here and in the Reset methods, so any
            // value assigned internally must be a ButtonStateStyle.
            return !((ButtonStateStyle)Default).IsDefault;
        }

        /// <summary>
        /// Restores the users options to their default state.
        /// </summary>
        protected void ResetDefault()
        {
            ((ButtonStateStyle)Default).Reset();
        }

        /// <summary>
        /// Gets a style of element when the cursor is over it.
        /// </summary>
        [C1Description("Style.Hot", "Style of pressed element when the cursor is over it.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IButtonStateStyles Hot
        {
            get { return (IButtonStateStyles)GetProperty(nameof(Hot)); }
            internal set { SetProperty(value, nameof(Hot)); }
        }

        /// <summary>
        /// Determines if Hot should be preserved at design time.
        /// </summary>
        protected bool ShouldSerializeHot()
        {
            return !((ButtonStateStyle)Hot).IsDefault;
        }

        /// <summary>
        /// Restores the users options to their default state.
        /// </summary>
        protected void ResetHot()
        {
            ((ButtonStateStyle)Hot).Reset();
        }

        /// <summary>
        /// Gets a style of pressed element.
        /// </summary>
        [C1Description("Style.Pressed", "Style of pressed element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IButtonStateStyles Pressed
        {
            get { return (IButtonStateStyles)GetProperty(nameof(Pressed)); }
            internal set { SetProperty(value, nameof(Pressed)); }
        }

        /// <summary>
        /// Determines if Pressed should be preserved at design time.
        /// </summary>
        protected bool ShouldSerializePressed()
        {
            return !((ButtonStateStyle)Pressed).IsDefault;
        }

        /// <summary>
        /// Restores the users options to their default state.
        /// </summary>
        protected void ResetPressed()
        {
            ((ButtonStateStyle)Pressed).Reset();
        }

        /// <summary>
        /// Gets a style of pressed element when the cursor is over it.
        /// </summary>
        [C1Description("Style.HotPressed", "Style of pressed element when the cursor is over it.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IButtonStateStyles HotPressed
        {
            get { return (IButtonStateStyles)GetProperty(nameof(HotPressed)); }
            internal set { SetProperty(value, nameof(HotPressed)); }
        }

        /// <summary>
        /// Determines if HotPressed should be preserved at design time.
        /// </summary>
        protected bool ShouldSerializeHotPressed()
        {
            return !((ButtonStateStyle)HotPressed).IsDefault;
        }

        /// <summary>
        /// Restores the users options to their default state.
        /// </summary>
        protected void ResetHotPressed()
        {
            ((ButtonStateStyle)HotPressed).Reset();
        }
        #endregion
    }
}
