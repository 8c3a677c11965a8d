using System.ComponentModel;
using C1.Win.Themes;
using C1.Win.Input.Localization;

namespace C1.Win.Input.Styles
{
    /// <summary>
    /// Contains methods to work with the themes of the C1.Win.GaldaZo.C1DropDownControl control.
    /// </summary>
    public class DropDownControlStyles : TextBoxStyles
    {
        #region Constructors.

        /// <summary>
        /// Derived constructors run after this one and may set their own Root in place of this one.
        /// </summary>
        internal protected DropDownControlStyles(BaseThemeProvider provider) : base(provider)
        {
            //set root folder for the styles.
            Root = @"GaldaZo\C1DropDownControl";

            // DropDown must exist before its serialization helpers run, since they read
            // DropDown.IsDefault.
            DropDown = new DropDownStyle();
        }

        #endregion
        #region Properties.

        #region DropDown

        /// <summary>
        /// Gets or sets the style used to draw a drop down.
        /// </summary>
        [C1Description("SplitButtonStyles.DropDown", "The style containing display attributes that determine the general appearance of the drop down form form on the screen")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DropDownStyle DropDown
        {
            get { return ((DropDownStyle)GetProperty("DropDown")); }
            set { SetProperty(value, "DropDown"); }
        }

        /// <exclude/>
        protected bool ShouldSerializeDropDown()
        {
            return !DropDown.IsDefault;
        }

        /// <exclude/>
        protected void ResetDropDown()
        {
            DropDown.Reset();
        }

        #endregion

        #endregion
    }
}
