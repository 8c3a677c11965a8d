/*
 * Designer-visible style classes for the font picker: a drop-down style adding text color and
 * padding, and the top-level style set that installs it in place of the base drop-down. Each
 * property reads and writes a named entry through GetProperty and SetProperty and has
 * ShouldSerialize and Reset methods that the WinForms designer finds by name.
 */
using C1.Win.Themes;
using C1.Win.Input.Pickers.Localization;
using System.ComponentModel;

namespace C1.Win.Input.Pickers.FontPicker.Styles
{
    public class FontPickerDropDownStyle : C1.Win.Input.Pickers.Styles.PickerDropDownStyle
    {
        internal FontPickerDropDownStyle() { }

        [C1Description("Style.ForeColor", "The System.Drawing.Color used to paint the text.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public System.Drawing.Color ForeColor
        {
            get { return (System.Drawing.Color)(this.GetProperty("ForeColor")); }
            set { this.SetProperty(value, "ForeColor"); }
        }

        /// <summary>
        /// Serialized only when changed from its default; ResetForeColor restores that default.
        /// </summary>
        protected bool ShouldSerializeForeColor()
        {
            return !this.IsDefaultProperty("ForeColor");
        }

        protected void ResetForeColor()
        {
            ResetProperty("ForeColor");
        }

        [C1Description("Style.Padding", "The thickness of the padding between the element edges and its content.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public C1.Framework.Thickness Padding
        {
            get { return (C1.Framework.Thickness)(this.GetProperty("Padding")); }
            set { this.SetProperty(value, "Padding"); }
        }

        protected bool ShouldSerializePadding()
        {
            return !this.IsDefaultProperty("Padding");
        }

        protected void ResetPadding()
        {
            ResetProperty("Padding");
        }

    }


    public class FontPickerStyles : C1.Win.Input.Styles.TextBoxStyles
    {
        internal FontPickerStyles(BaseThemeProvider provider) : base(provider)
        {
            this.Root = @"GaldaZo\C1FontPicker";
            // Replaces the inherited drop-down with the font-specific style that adds ForeColor
            // and Padding.
            this.DropDown = new FontPickerDropDownStyle();
        }

        [C1Description("FontPickerStyles.DropDown", "The style containing display attributes that determine the general appearance of the drop down form form on the screen")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontPickerDropDownStyle DropDown
        {
            get { return (FontPickerDropDownStyle)(this.GetProperty("DropDown")); }
            set { this.SetProperty(value, "DropDown"); }
        }

        /// <summary>
        /// With content serialization the drop-down's own properties are written, and only when one
        /// differs from its default.
        /// </summary>
        protected bool ShouldSerializeDropDown()
        {
            return (!this.DropDown.IsDefault);
        }

        /// <summary>
        /// Resets the existing drop-down's properties rather than replacing the object.
        /// </summary>
        protected void ResetDropDown()
        {
            this.DropDown.Reset();
        }
    }
}
