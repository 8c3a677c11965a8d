/*
 * Base for theme styles that keeps background color, border thickness and border color in a named
 * property store. Their defaults are white, empty and black. BackColor can instead come from a
 * BackBrushProvider: while one is set, reads return its color, and any assignment to BackColor
 * clears it. Each property has a ShouldSerialize/Reset pair for the designer, and the reset values
 * repeat the constructor defaults.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using C1.Win.C1Themes;
using C1.Framework;
using C1.Win.Input.MultiSelect.Localization;

namespace C1.Win.Input.Theme.MultiSelect
{
    /// <summary>
    /// Base style holding the background and border settings of an element.
    /// </summary>
    public abstract class BasePropStyle : BaseStyle
    {
        /// <summary>
        /// These defaults must match the values in ResetBackColor, ResetBorder and
        /// ResetBorderColor.
        /// </summary>
        internal BasePropStyle()
        {
            BackColor = System.Drawing.Color.White;
            Border = Thickness.Empty;
            BorderColor = System.Drawing.Color.Black;
        }

        /// <summary>
        /// Gets or sets the System.Drawing.Color used to paint the background.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("Style.BackColor", "Gets or sets the System.Drawing.Color used to paint the background.")]
        public virtual System.Drawing.Color BackColor
        {
            // Example: with a provider whose BackColor is red and a stored white, this returns
            // red.
            get { return (BackBrushProvider != null) ? BackBrushProvider.BackColor : (System.Drawing.Color)GetProperty("BackColor"); }
            // The provider is cleared first; otherwise it would keep hiding the newly stored color
            // on every read.
            set { BackBrushProvider = null; SetProperty(value, "BackColor"); }
        }
        /// <summary>
        /// Only the stored property is checked here, not BackBrushProvider.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeBackColor() { return !IsDefaultProperty("BackColor"); }
        /// <summary>
        /// This calls ResetProperty directly rather than the setter, so this line by itself leaves
        /// BackBrushProvider as it is.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetBackColor() { ResetProperty("BackColor", System.Drawing.Color.White); }

        /// <summary>
        /// Gets or sets the thickness of the border around the element.
        /// </summary>
        [C1Description("Style.Border", "Gets or sets the thickness of the border around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Thickness Border
        {
            // The stored value is unboxed, so anything other than a Thickness throws.
            get { return (Thickness)GetProperty("Border"); }
            set { SetProperty(value, "Border"); }
        }
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeBorder() { return !IsDefaultProperty("Border"); }
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetBorder() { ResetProperty("Border", Thickness.Empty); }

        /// <summary>
        /// Gets or sets the System.Drawing.Color used to draw the border around the element.
        /// </summary>
        [C1Description("Style.BorderColor", "Gets or sets the System.Drawing.Color used to draw the border around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual System.Drawing.Color BorderColor
        {
            // The border color follows the same store and unboxing rule as Border.
            get { return (System.Drawing.Color)GetProperty("BorderColor"); }
            set { SetProperty(value, "BorderColor"); }
        }
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeBorderColor() { return !IsDefaultProperty("BorderColor"); }
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetBorderColor() { ResetProperty("BorderColor", System.Drawing.Color.Black); }

        /// <summary>
        /// This constructor ignores its arguments and only applies the defaults above.
        /// </summary>
        protected BasePropStyle(C1Themes.BaseThemeProvider provider, string name, params StyledPropertyInfo[] props)
            : this()
        {
        }
    }
}
