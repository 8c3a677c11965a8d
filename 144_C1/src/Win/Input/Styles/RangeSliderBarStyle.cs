using C1.Framework;
using C1.Win.Input.Localization;
using C1.Win.Themes;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace C1.Win.Input.Styles
{
    /// <summary>
    /// Represents a <see cref="RangeSliderBarStyle"/> style element with display attributes for the available element states.
    /// </summary>
    [ComVisible(false)]
    public class RangeSliderBarStyle : BaseC1FrameworkStyle
    {
        /// <summary>
        /// The state sub-styles are created here so the ApplyToStyle steps and the ShouldSerialize
        /// methods always have an instance to use.
        /// </summary>
        internal RangeSliderBarStyle()
        {
            // Zero border and zero thickness are the starting defaults; with a thickness of 0 the
            // bar is not given a height until a theme sets one.
            Border = 0;
            Thickness = 0;
            Default = new StateBarStyle();
            Selected = new StateBarStyle();
            Disabled = new StateBarStyle();
        }

        /// <summary>
        /// Copies the shared bar border into one state style and then lets the state's own settings
        /// apply on top.
        /// </summary>
        private void BaseApplyToStyle(Style dst, BaseC1FrameworkStyle src)
        {
            // A target state that does not exist is skipped instead of failing the whole apply.
            if (dst == null)
                return;

            // The int border is cast to a uniform Thickness, so a border of 2 gives 2 on every
            // side.
            dst.Border = (C1.Framework.Thickness)Border;
            // This runs after the border is set, so a border given in the state style overrides
            // the shared one.
            src.ApplyToStyle(dst);
        }

        /// <summary>
        /// Applies styles to the specified border style.
        /// </summary>
        /// <param name="dst">The style object to which to apply the border styles.</param>
        /// <returns>true if all properties are applied to the specified border style.</returns>
        public override bool ApplyToStyle(Style dst)
        {
            if (dst == null)
            {
                return false;
            }

            // Base properties go first, and the Default state is applied onto the same object
            // afterwards, so state values win.
            base.ApplyToStyle(dst);

            // Default writes to dst itself instead of a sub-state, making it the base look that
            // the other states start from.
            BaseApplyToStyle(dst, Default);
            // Selected is not applied here; only Default and Disabled reach the target style.
            BaseApplyToStyle(dst.Disabled, Disabled);

            return true;
        }

        #region Border

        /// <summary>
        /// Gets or sets border of bar element.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("Style.Border", "The thickness of the border around the element.")]
        public int Border
        {
            // The value must be stored as an int; the unboxing cast throws on any other numeric
            // type.
            get { return (int)GetProperty("Border"); }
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
        #region Thickness

        /// <summary>
        /// Gets or sets height of bar element.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("RangeSliderBarStyle.Thickness", "The thickness of the range slider bar.")]
        public double Thickness
        {
            // The value must be stored as a double; an int assigned through SetProperty by other
            // code would fail this unboxing cast.
            get { return (double)GetProperty("Thickness"); }
            set { SetProperty(value, "Thickness"); }
        }

        /// <summary>
        /// Indicates whether the Thickness property should be persisted.
        /// </summary>
        protected bool ShouldSerializeThickness() { return !IsDefaultProperty("Thickness"); }

        /// <summary>
        /// Resets the Thickness property.
        /// </summary>
        protected void ResetThickness() { ResetProperty("Thickness"); }

        #endregion Thickness
        #region Default

        /// <summary>
        /// Gets or sets slider bar <see cref="StateBarStyle"/> with display attributes for the default element state.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("Style.Default", "The style containing display attributes that determine the general appearance of the element in the default state.")]
        public StateBarStyle Default
        {
            // Default, Selected and Disabled share the same serialization contract, so none of
            // them may be set to null.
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
        #region Selected

        /// <summary>
        /// Gets or sets slider bar <see cref="StateBarStyle"/> with display attributes for the selected area.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("Style.Disabled", "The style containing display attributes that determine the general appearance of the selected area on the screen.")]
        public StateBarStyle Selected
        {
            // This style is kept and saved, but ApplyToStyle does not pass it on.
            get { return (StateBarStyle)GetProperty("Selected"); }
            set { SetProperty(value, "Selected"); }
        }

        /// <summary>
        /// Indicates whether the Selected property should be persisted.
        /// </summary>
        protected bool ShouldSerializeSelected() { return !Selected.IsDefault; }

        /// <summary>
        /// Reset the Selected property should be persisted.
        /// </summary>
        protected void ResetSelected() { Selected.Reset(); }

        #endregion Selected
        #region Disabled

        /// <summary>
        /// Gets or sets slider bar <see cref="StateBarStyle"/> with display attributes for the disabled element state.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("Style.Disabled", "The style containing display attributes that determine the general appearance of the disabled element on the screen.")]
        public StateBarStyle Disabled
        {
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
