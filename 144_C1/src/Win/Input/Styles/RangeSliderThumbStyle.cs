using C1.Framework;
using C1.Win.Input.Localization;
using C1.Win.Themes;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace C1.Win.Input.Styles
{
    /// <summary>
    /// Represents a <see cref="RangeSliderThumbStyle"/> style element with display attributes for the available element states.
    /// </summary>
    [ComVisible(false)]
    public class RangeSliderThumbStyle : BaseC1FrameworkStyle
    {
        /// <summary>
        /// A width of 0 and empty border and corners are the defaults; every state sub-style is
        /// created so none is null.
        /// </summary>
        internal RangeSliderThumbStyle()
        {
            Width = 0;
            Border = Thickness.Empty;
            Corners = Corners.Empty;
            Default = new StateBarStyle();
            Hot = new StateBarStyle();
            Pressed = new StateBarStyle();
            HotPressed = new StateBarStyle();
            Disabled = new StateBarStyle();
        }

        /// <summary>
        /// Each state gets the shared corners and border first, and then its own settings, which
        /// can override them.
        /// </summary>
        private void BaseApplyToStyle(Style dst, BaseC1FrameworkStyle src)
        {
            // States that the target style does not provide are skipped silently.
            if (dst == null)
                return;

            // Border and Corners are copied to every state, so changing them changes the thumb's
            // look in all five states.
            dst.Corners = Corners;
            dst.Border = Border;
            // src is never null here because the constructor fills every state; a null assigned
            // through a setter would throw.
            src.ApplyToStyle(dst);
        }

        /// <summary>
        /// Applies styles to the specified slider thumb style.
        /// </summary>
        /// <param name="dst">The style object to which to apply the border styles.</param>
        /// <returns>true if all properties are applied to the specified border style.</returns>
        public override bool ApplyToStyle(Style dst)
        {
            // A null target returns false; every other path returns true, even when some
            // sub-states are skipped.
            if (dst == null) return false;
            // The base runs before the states so that state-specific values override the general
            // ones.
            base.ApplyToStyle(dst);

            // Default is written to dst itself, since dst serves as the thumb's normal state.
            BaseApplyToStyle(dst, Default);
            BaseApplyToStyle(dst.Hot, Hot);
            BaseApplyToStyle(dst.Pressed, Pressed);
            BaseApplyToStyle(dst.HotPressed, HotPressed);
            BaseApplyToStyle(dst.Disabled, Disabled);

            return true;
        }

        #region Width

        /// <summary>
        /// Gets or sets width of thumb element.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("RangeSliderThumbStyle.Width", "Gets or sets width of the range slider thumb.")]
        public int Width
        {
            // Width is an int and is not copied by ApplyToStyle; it is only stored and saved here.
            get { return (int)GetProperty("Width"); }
            set { SetProperty(value, "Width"); }
        }

        /// <summary>
        /// Indicates whether the Width property should be persisted.
        /// </summary>
        protected bool ShouldSerializeWidth() { return !IsDefaultProperty("Width"); }

        /// <summary>
        /// Resets the Width property.
        /// </summary>
        protected void ResetWidth() { ResetProperty("Width"); }

        #endregion Width
        #region Border
        /// <summary>
        /// Gets or sets border of thumb element.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("Style.Border", "The thickness of the border around the element.")]
        public virtual Thickness Border
        {
            // The property is virtual, so a subclass can change how Border is read, and
            // ApplyToStyle then copies that result to every state.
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
        /// Gets or sets Corners of thumb element.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("Style.Corners", "The radii of the element corners.")]
        public Corners Corners
        {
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
        #region Default

        /// <summary>
        /// Gets or sets slider thumb <see cref="StateBarStyle"/> with display attributes for the default element state.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("Style.Default", "The style containing display attributes that determine the general appearance of the element in the default state.")]
        public StateBarStyle Default
        {
            // Each state property must stay non-null, because ShouldSerialize, Reset and
            // ApplyToStyle all use it without a check.
            get { return (StateBarStyle)GetProperty("Default"); }
            set { SetProperty(value, "Default"); }
        }

        /// <summary>
        /// Indicates whether the Default property should be persisted.
        /// </summary>
        protected bool ShouldSerializeDefault() { return !Default.IsDefault; }

        /// <summary>
        /// Reset the Default property should be persisted.
        /// </summary>
        protected void ResetDefault() { Default.Reset(); }

        #endregion Default
        #region Hot

        /// <summary>
        /// Gets or sets slider thumb <see cref="StateBarStyle"/> with display attributes for the hot element state.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("Style.Hot", "The style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.")]
        public StateBarStyle Hot
        {
            // Same non-null contract as Default.
            get { return (StateBarStyle)GetProperty("Hot"); }
            set { SetProperty(value, "Hot"); }
        }

        /// <summary>
        /// Indicates whether the Hot property should be persisted.
        /// </summary>
        protected bool ShouldSerializeHot() { return !Hot.IsDefault; }

        /// <summary>
        /// Reset the Hot property should be persisted.
        /// </summary>
        protected void ResetHot() { Hot.Reset(); }

        #endregion Hot
        #region Pressed

        /// <summary>
        /// Gets or sets slider thumb <see cref="StateBarStyle"/> with display attributes for the pressed element state.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("Style.Pressed", "The style containing display attributes that determine the general appearance of the pressed element on the screen.")]
        public StateBarStyle Pressed
        {
            // Same non-null contract as Default.
            get { return (StateBarStyle)GetProperty("Pressed"); }
            set { SetProperty(value, "Pressed"); }
        }

        /// <summary>
        /// Indicates whether the Pressed property should be persisted.
        /// </summary>
        protected bool ShouldSerializePressed() { return !Pressed.IsDefault; }

        /// <summary>
        /// Reset the Pressed property should be persisted.
        /// </summary>
        protected void ResetPressed() { Pressed.Reset(); }

        #endregion Pressed
        #region HotPressed

        /// <summary>
        /// Gets or sets slider thumb <see cref="StateBarStyle"/> with display attributes for the pressed and hot element state.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("Style.HotPressed", "The style containing display attributes that determine the general appearance of the pressed element on the screen when the cursor is over it.")]
        public StateBarStyle HotPressed
        {
            // HotPressed is its own state and is applied separately from Hot and Pressed, so it
            // does not merge the two.
            get { return (StateBarStyle)GetProperty("HotPressed"); }
            set { SetProperty(value, "HotPressed"); }
        }

        /// <summary>
        /// Indicates whether the HotPressed property should be persisted.
        /// </summary>
        protected bool ShouldSerializeHotPressed() { return !HotPressed.IsDefault; }

        /// <summary>
        /// Reset the HotPressed property should be persisted.
        /// </summary>
        protected void ResetHotPressed() { HotPressed.Reset(); }

        #endregion HotPressed
        #region Disabled

        /// <summary>
        /// Gets or sets slider thumb <see cref="StateBarStyle"/> with display attributes for the disabled element state.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("Style.Disabled", "The style containing display attributes that determine the general appearance of the disabled element on the screen.")]
        public StateBarStyle Disabled
        {
            // Same non-null contract as Default.
            get { return (StateBarStyle)GetProperty("Disabled"); }
            set { SetProperty(value, "Disabled"); }
        }

        /// <summary>
        /// Indicates whether the Disabled property should be persisted.
        /// </summary>
        protected bool ShouldSerializeDisabled() { return !Disabled.IsDefault; }

        /// <summary>
        /// Reset the Disabled property should be persisted.
        /// </summary>
        protected void ResetDisabled() { Disabled.Reset(); }

        #endregion Disabled
    }
}
