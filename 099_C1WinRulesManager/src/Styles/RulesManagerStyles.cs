using C1.Win.RulesManager.Localization;
using C1.Win.RulesManager.Styles;
using System.ComponentModel;
#if (COMP_3T || COMP_XAMARIN)
using SmartAssembly.Attributes;
#endif
using System.Drawing;
using C1.Win.Themes;

namespace C1.Win.RulesManager.Styles
{
    /// <summary>
    /// This class contains all settings to determine C1RulesManager appearance: colors, fonts, margins, etc.
    /// </summary>
#if (COMP_3T || COMP_XAMARIN)
	[DoNotObfuscate]
#endif
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [C1Description("RulesManagerStyles")]
    public sealed class RulesManagerStyles : BaseStyle
    {
        ///<summary>
        ///Initializes a new instance of the <see cref='RulesManagerStyles'/> class.
        ///</summary>
        public RulesManagerStyles(RulesThemeProvider provider, string name)
            : base((BaseThemeProvider)provider, name)
        {
        }

        ///<summary>
        ///Initializes a new instance of the <see cref='RulesManagerStyles'/> class.
        ///</summary>
        /// <param name="template">Template that contains appropriate properties.</param>
        public RulesManagerStyles(object template)
            : base((BaseStyle)template)
        {
        }

        /// <summary>
        /// Gets the name of the style.
        /// </summary>
        public override string Name
        {
            get { return "Selected"; }
        }

        /// <summary>
        /// Gets the theme provider for the target control.
        /// </summary>
        protected override BaseThemeProvider Provider
        {
            get { return (BaseThemeProvider)ControlReference; }
        }


        /// <summary>
        /// Gets the default color for this element.
        /// </summary>
        [C1Description("RulesManagerStyles.DefaultColor")]
        [C1Category("Appearance")]
        public Color DefaultColor
        {
            get { return CreateColor("DefaultColor", SystemColors.Control); }
            set { SetColor("DefaultColor", value); }
        }

        /// <summary>
        /// Gets the background color for this element.
        /// </summary>
        [C1Description("RulesManagerStyles.BackgroundColor")]
        [C1Category("Appearance")]
        [DefaultValue(typeof(Color), "Control")]
        public Color BackgroundColor
        {
            get { return CreateColor("BackgroundColor", SystemColors.Control); }
            set { SetColor("BackgroundColor", value); }
        }
    }
}
