/*
 * Adds a text color on top of the background and border settings of BasePropStyle, and keeps it in
 * the same named property store. The default is black, and it is set in two places: the
 * constructor and ResetForeColor. Keep the two in step so that a reset brings back the value the
 * style started with.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using C1.Win.C1Themes;
using C1.Framework;
using C1.Win.Input.MultiSelect.Localization;

namespace C1.Win.Input.Theme.MultiSelect
{
    /// <summary>
    /// Base style holding the text color of an element.
    /// </summary>
    public abstract class BaseContentStyle : BasePropStyle
    {
        internal BaseContentStyle()
        {
            // Base constructors run first, so BackColor, Border and BorderColor already have their
            // defaults here.
            ForeColor = System.Drawing.Color.Black;
        }

        /// <summary>
        /// Gets or sets the System.Drawing.Color used to paint the text.
        /// </summary>
        [C1Description("Style.ForeColor", "Gets or sets the System.Drawing.Color used to paint the text.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual System.Drawing.Color ForeColor
        {
            // The cast unboxes the stored object and throws if the stored value is not a Color.
            get { return (System.Drawing.Color)GetProperty("ForeColor"); }
            set { SetProperty(value, "ForeColor"); }
        }
        /// <summary>
        /// The designer persists ForeColor only when this returns true. ResetForeColor restores
        /// black.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeForeColor() { return !IsDefaultProperty("ForeColor"); }
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetForeColor() { ResetProperty("ForeColor", System.Drawing.Color.Black); }

        /// <summary>
        /// The provider, name and props are ignored here; only the parameterless constructor runs.
        /// </summary>
        protected BaseContentStyle(C1Themes.BaseThemeProvider provider, string name, params StyledPropertyInfo[] props)
            : this()
        {
        }
    }
}
