using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using C1.Win.RulesManager.Localization;
using SmartAssembly.Attributes;
using C1.Framework;
using C1.Win.Themes;

namespace C1.Win.RulesManager.Styles
{
	/// <summary>
	/// Defines the properties of the style applied to buttons of the rule element of C1RulesManager.
	/// </summary>
    public class ButtonElementStyle : ClickableElementStyle
    {
        /// <summary>
        /// Replaces the four state styles the base constructor just made, so a ButtonElementStyle
        /// starts with a fresh set of its own.
        /// </summary>
        internal ButtonElementStyle()
            : base()
        {
            // set default values
            Default = new StateElementStyle();
            Hot = new StateElementStyle();
            Pressed = new StateElementStyle();
            HotPressed = new StateElementStyle();
        }

        #region ButtonElementStyle properties

        /// <summary>
        /// Gets or sets the font used to display text in the element.
        /// </summary>
        [C1Description("Style.Font", "Gets or sets text font of element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Font Font
        {
            // Font is the only member ButtonElementStyle adds to the clickable states; the
            // ApplyToStyle shown here never copies it to the target.
            get { return (Font)GetProperty("Font"); }
            set { SetProperty(value, "Font"); }
        }
        [SmartAssembly.Attributes.DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        internal bool ShouldSerializeFont()
        {
            // Font is written to designer code only when it differs from the stored default.
            return !IsDefaultProperty("Font");
        }
        [SmartAssembly.Attributes.DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        internal void ResetFont()
        {
            ResetProperty("Font");
        }
        #endregion
    }
}
