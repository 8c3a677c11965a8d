using System.ComponentModel;
using C1.Win.Themes;
using C1.Win.Input.Localization;
using C1.Win.Input.Theming;
using System.Drawing;

namespace C1.Win.Input.Styles
{
    /// <summary>
    /// Contains methods to work with the themes of the C1.Win.GaldaZo.C1NumericEdit control.
    /// </summary>
    public class NumericEditStyles : TextBoxStyles
    {
        #region Constructors.

        internal NumericEditStyles(NumericEditThemeProvider provider) : base(provider)
        {
            //set root folder for the styles.
            Root = @"GaldaZo\C1NumericEdit";

            // Color.Empty is the starting value; it means no colour has been set for negative
            // values.
            NegativeColor = Color.Empty;
        }

        #endregion

        #region Properties.

        #region NegativeColor

        /// <summary>
        /// Gets or sets the color of text when the control has negative value.
        /// </summary>
        [C1Description("Style.NegativeColor", "The foreground color of the control which contains negative value.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color NegativeColor
        {
            // The cast assumes the bag holds a Color; the constructor stores Color.Empty so that
            // the first read finds one.
            get { return ((Color)GetProperty("NegativeColor")); }
            set { SetProperty(value, "NegativeColor"); }
        }

        /// <exclude/>
        protected bool ShouldSerializeNegativeColor()
        {
            return !IsDefaultProperty("NegativeColor");
        }

        /// <exclude/>
        protected void ResetNegativeColor()
        {
            ResetProperty("NegativeColor");
        }

        #endregion

        #endregion
    }
}
