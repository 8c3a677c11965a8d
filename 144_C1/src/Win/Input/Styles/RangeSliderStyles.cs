using C1.Win.Input.Localization;
using C1.Win.Input.Theming;
using C1.Win.Themes;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.InteropServices;

namespace C1.Win.Input.Styles
{
    /// <summary>
    /// Provides element styles for the <see cref="Input.C1RangeSlider"/> element.
    /// </summary>
    [Editor(
        "C1.Win.Themes.Design.BaseThemesEditor, C1.Win.GaldaZo.5.Design",
        "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    [ComVisible(false)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class RangeSliderStyles : BaseC1FrameworkStyle
    {
        /// <summary>
        /// Null is passed as the second base argument; this set is a top-level style with only the
        /// theme provider given.
        /// </summary>
        internal RangeSliderStyles(RangeSliderThemeProvider provider) : base(provider, null)
        {
            // The root path picks the C1RangeSlider section of a theme; changing it breaks loading
            // of saved themes.
            Root = "GaldaZo\\C1RangeSlider";

            // Sub-styles are created here so that the getters below never return null;
            // ShouldSerialize and Reset on them dereference the value with no null check.
            Common = new RangeSliderCommonStyle();
            Bar = new RangeSliderBarStyle();
            Thumb = new RangeSliderThumbStyle();
        }

        #region Common

        /// <summary>
        /// Gets or sets <see cref="RangeSliderStyles" /> element style with display attributes that determine the general appearance of the control on the screen.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("Style.Common", "The style containing display attributes that determine the general appearance of the control on the screen")]
        public RangeSliderCommonStyle Common
        {
            // The stored object is shared, so edits made through the returned instance change this
            // style set directly.
            get { return (RangeSliderCommonStyle)GetProperty("Common"); }
            // Assigning null would make ShouldSerializeCommon and ResetCommon throw, since both
            // use the value unchecked.
            set { SetProperty(value, "Common"); }
        }

        /// <summary>
        /// Indicates whether the Common property should be persisted.
        /// </summary>
        protected bool ShouldSerializeCommon() { return !Common.IsDefault; }

        /// <summary>
        /// Reset the Common property should be persisted.
        /// </summary>
        protected void ResetCommon() { Common.Reset(); }

        #endregion
        #region Bar

        /// <summary>
        /// Gets or sets <see cref="RangeSliderStyles" /> element style with display attributes that determine the general appearance of bar element on the screen.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("RangeSliderStyles.Bar", "The style containing display attributes that determine the general appearance of bar element on the screen")]
        public RangeSliderBarStyle Bar
        {
            // Same contract as Common: the constructor supplies the instance, and null must not be
            // set.
            get { return (RangeSliderBarStyle)GetProperty("Bar"); }
            set { SetProperty(value, "Bar"); }
        }

        /// <summary>
        /// Indicates whether the Bar property should be persisted.
        /// </summary>
        protected bool ShouldSerializeBar() { return !Bar.IsDefault; }

        /// <summary>
        /// Reset the Bar property should be persisted.
        /// </summary>
        protected void ResetBar() { Bar.Reset(); }

        #endregion
        #region Thumb

        /// <summary>
        /// Gets or sets <see cref="RangeSliderStyles" /> element style with display attributes that determine the general appearance of thumb element on the screen.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("RangeSliderStyles.Thumb", "The style containing display attributes that determine the general appearance of thumb element on the screen")]
        public RangeSliderThumbStyle Thumb
        {
            // Same contract as Common: the constructor supplies the instance, and null must not be
            // set.
            get { return (RangeSliderThumbStyle)GetProperty("Thumb"); }
            set { SetProperty(value, "Thumb"); }
        }

        /// <summary>
        /// Indicates whether the Thumb property should be persisted.
        /// </summary>
        protected bool ShouldSerializeThumb() { return !Thumb.IsDefault; }

        /// <summary>
        /// Reset the Thumb property should be persisted.
        /// </summary>
        protected void ResetThumb() { Thumb.Reset(); }
        #endregion
    }
}
