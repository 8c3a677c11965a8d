using C1.Win.Input.Localization;
using C1.Win.Input.Theming;
using C1.Win.Themes;
using System.Reflection;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Drawing.Design;

namespace C1.Win.Input.Styles
{
    /// <summary>
    /// Represents element styles for the <see cref="Input.C1SplitButton"/>.
    /// </summary>
    [Editor(
        "C1.Win.Themes.Design.BaseThemesEditor, C1.Win.GaldaZo.5.Design",
        "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    [ComVisible(false)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class SplitButtonStyles : ButtonBaseStyles
    {
        /// <summary>
        /// The button styles come from the base class; the drop-down and item styles are added
        /// here.
        /// </summary>
        internal SplitButtonStyles(SplitButtonThemeProvider provider)
            :base(provider)
        {
            // The root path selects the C1SplitButton section of a theme and must match the theme
            // layout.
            Root = "GaldaZo\\C1SplitButton";

            // Both sub-styles are created here so their ShouldSerialize and Reset methods never
            // see null.
            DropDown = new DropDownStyle();
            Item = new SplitButtonItemStyle();
        }

        #region DropDown

        /// <summary>
        /// Gets or sets dropdown element styles for the <see cref="Input.C1SplitButton"/> control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("SplitButtonStyles.DropDown", "The style containing display attributes that determine the general appearance of the drop down form form on the screen")]
        public DropDownStyle DropDown
        {
            // The shared instance is returned, so designer edits change this style set in place.
            get { return (DropDownStyle)GetProperty("DropDown"); }
            set { SetProperty(value, "DropDown"); }
        }

        /// <summary>
        /// Indicates whether the DropDown property should be persisted.
        /// </summary>
        /// <returns>Returns a value indicating whether the DropDown style should be saved to designer's buffer.</returns>
        protected bool ShouldSerializeDropDown() { return !DropDown.IsDefault; }

        /// <summary>
        /// Indicates whether the DropDown property should be reset.
        /// </summary>
        protected void ResetDropDown() { DropDown.Reset(); }

        #endregion DropDown

        #region Item

        /// <summary>
        /// Gets item style of drop down element.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("SplitButtonStyles.Item", "The style containing display attributes that determine the drop down item on the screen.")]
        public SplitButtonItemStyle Item
        {
            // Setting null would make ShouldSerializeItem and ResetItem throw.
            get { return (SplitButtonItemStyle)GetProperty("Item"); }
            set { SetProperty(value, "Item"); }
        }

        /// <summary>
        /// Indicates whether the Item property should be persisted.
        /// </summary>
        /// <returns>Returns a value indicating whether the Item style should be saved to designer's buffer.</returns>
        protected bool ShouldSerializeItem() { return !Item.IsDefault; }

        /// <summary>
        /// Indicates whether the Item property should be reset.
        /// </summary>
        protected void ResetItem() { Item.Reset(); }

        #endregion Item
    }
}
