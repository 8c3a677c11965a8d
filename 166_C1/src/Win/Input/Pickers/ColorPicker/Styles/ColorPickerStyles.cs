namespace C1.Win.Input.Pickers.ColorPicker.Styles
{
    using System.ComponentModel;
    using C1.Win.Input.Pickers.Localization;
    using System.Windows.Forms;
    using C1.Win.Themes;
    using C1.Framework;
    using C1.Win.Input.Styles;

    #region Styles

    /// <summary>
    /// Lets you get or set styles for the input.
    /// </summary>
    public class ColorPickerStyles : TextBoxStyles
    {
        #region Ctor and override
        /// <summary>
        /// Root is the path under which this control's styles sit within a theme. The DropDown is
        /// replaced with the colour picker type, so the typed property below can cast it.
        /// </summary>
        internal ColorPickerStyles(BaseThemeProvider provider)
            : base(provider)
        {
            // The doubled backslash in the string is a single path separator between the two root
            // elements.
            Root = "GaldaZo\\C1ColorPicker";
            DropDown = new ColorPickerDropDownStyle();
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Gets or sets the style containing display attributes that determine the general appearance of the drop down form form on the screen
        /// </summary>
        [C1Description("ColorPickerStyles.DropDown", "The style containing display attributes that determine the general appearance of the drop down form form on the screen")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new ColorPickerDropDownStyle DropDown
        {
            // This hides the base DropDown with "new". The cast holds only because the constructor
            // stores a ColorPickerDropDownStyle under this key.
            get { return (ColorPickerDropDownStyle)GetProperty("DropDown"); }
            set { SetProperty(value, "DropDown"); }
        }

        /// <summary>
        /// Determines whether the DropDown property should be persisted.
        /// </summary>
        /// <returns>Whether the DropDown property should be persisted.</returns>
        protected bool ShouldSerializeDropDown()
        {
            // The DropDown is persisted only when any of its nested values differ from their
            // defaults.
            return !DropDown.IsDefault;
        }

        /// <summary>
        /// Resets the DropDown property to the default value.
        /// </summary>
        protected void ResetDropDown()
        {
            DropDown.Reset();
        }
        #endregion
    }
    #endregion
}
