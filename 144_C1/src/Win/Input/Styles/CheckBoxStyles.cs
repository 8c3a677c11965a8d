using C1.Win.Themes;
using C1.Win.Input.Theming;

namespace C1.Win.Input.Styles
{
    /// <summary>
    /// Contains methods to work with the themes of the C1.Win.GaldaZo.C1CheckBox control.
    /// </summary>
    public class CheckBoxStyles : CheckBoxBaseStyles
    {
        #region Constructors.

        /// <summary>
        /// Root picks the theme folder for check box styles and replaces any root set by the base
        /// constructor.
        /// </summary>
        internal CheckBoxStyles(CheckBoxThemeProvider provider) : base(provider)
        {
            //set root folder for the styles.
            Root = @"GaldaZo\C1CheckBox";
        }

        #endregion
    }
}
