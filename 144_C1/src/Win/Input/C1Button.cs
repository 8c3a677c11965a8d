/*
 * Defines a button control that gives a ButtonThemeProvider to its base class, creates its view on
 * first use and exposes the provider's current theme as its Styles. Setting Styles copies the
 * given values into the existing theme object, so the provider keeps holding the same theme
 * instance.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Input.Accessibility;
using C1.Win.Input.Base;
using C1.Win.Input.Base.Views;
using C1.Win.Input.Localization;
using C1.Win.Input.Services;
using C1.Win.Input.Theming;
using C1.Win.Input.Views;
using C1.Win.Themes;
using C1.Win.Input.Styles;

namespace C1.Win.Input
{
    /// <summary>
    /// Represents a C1Button control. 
    /// </summary>
    [C1Description("C1Button", "Represents a button control.")]
    [DesignerAttribute("C1.Win.Input.Design.C1ButtonDesigner, C1.Win.Input.6.Design, Version=6.0.20223.584")]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(C1Button), "C1Button.png")]
    public class C1Button : C1ButtonControl
    {
        private IButtonBaseView _view;

        /// <summary>
        /// Passes a new ButtonThemeProvider to the base so that ThemeProvider is set before Styles
        /// is read, then runs the validation call with this control's type and instance.
        /// </summary>
        public C1Button() : base(new ButtonThemeProvider())
        {
            C1.Util.Licensing.ProviderInfo.Validate(typeof(C1Button), this);
        }

        internal override IButtonBaseView View
        {
            get
            {
                // Creates the ButtonView on first access and reuses it afterwards, so every caller
                // gets the same view instance.
                if (this._view == null)
                {
                    this._view = new ButtonView();
                }
                return this._view;
            }
        }

        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new ButtonBaseAccessibleObject(this);
        }

        #region Styles

        /// <summary>
        /// Gets or sets an object that determines the styles of an <see cref="C1Button"/> control and all of its elements.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1Button.Styles", "The C1Button styles.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new ButtonStyles Styles
        {
            get
            {
                // Returns null when the current theme is not a ButtonStyles.
                return ThemeProvider.CurrentTheme as ButtonStyles;
            }
            set
            {
                // Skips the copy when the provider's own theme object is assigned back; any other
                // value is copied into the current theme instead of replacing the reference.
                if (ThemeProvider.CurrentTheme != value)
                {
                    ThemeProvider.CurrentTheme.Copy(value);
                }
            }
        }

        #endregion
    }
}
