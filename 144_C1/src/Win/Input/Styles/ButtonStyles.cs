using C1.Win.Input.Theming;
using C1.Win.Themes;

namespace C1.Win.Input.Styles
{
    /// <summary>
    /// Contains methods to work with the themes of the <see cref="T:C1.Win.Input.C1Button"/> control.
    /// </summary>
    public class ButtonStyles : ButtonBaseStyles
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ButtonStyles"/> class.
        /// </summary>
        protected ButtonStyles()
        {
        }

        /// <summary>
        /// Root names the folder where this control's styles live in a theme; it overrides the root
        /// set by the base constructor.
        /// </summary>
        internal ButtonStyles(ButtonThemeProvider provider) : base(provider)
        {
            // set root folder for the styles.
            Root = @"GaldaZo\C1Button";
        }

        #endregion Constructors
    }
}
