/*
 * Holds the calendar's whole theme as one style object: nested styles for days, titles, navigation
 * buttons, the common look, and internal button and text box styles. All of them are created in
 * the constructor and stored through the base class's name-keyed property store. Each nested style
 * has a property plus a ShouldSerialize/Reset pair, which the component model finds by name. Each
 * pair works on the existing nested object through its IsDefault and Reset, so it never replaces
 * that object. Instances are only built internally, from a provider.
 */
using C1.Win.Themes;
using System.ComponentModel;
using C1.Win.Calendar.Localization;
using SmartAssembly.Attributes;

namespace C1.Win.Calendar.UI
{
    /// <summary>
    /// Calendar theme style.
    /// </summary>
    public class CalendarTheme : BaseC1FrameworkStyle
    {
        /// <summary>
        /// The table lists the two internal styles, Button and TextBox, to the base by name and
        /// type; the names match the internal properties further down.
        /// </summary>
        internal CalendarTheme(CalendarThemeProvider provider)
            : base(provider, null, new []
                {
                    new StyledPropertyInfo("Button", typeof(ButtonStyle)),
                    new StyledPropertyInfo("TextBox", typeof(TextBoxStyle)),
                })
        {
            Root = @"C1CalendarView\C1CalendarViewStyles";
            // Every nested style is created here, so a freshly built theme never returns null from
            // these getters. The ShouldSerialize and Reset methods dereference them without a
            // check.
            Day = new DayTheme();
            Titles = new TitleTheme();
            NavigationButtons = new NavigationButtonsTheme();
            Common = new CommonStyle();
            Button = new ButtonStyle();
            TextBox = new TextBoxStyle();
        }

        /// <summary>
        /// Gets styles which determine the appearance of day elements on the screen.
        /// </summary>
        [C1Description("CalendarTheme.Day", "Gets styles which determine the appearance of day elements on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DayTheme Day
        {
            // Content visibility makes the designer write out the settings inside Day rather than
            // constructing a new DayTheme, though the setter still allows swapping the whole
            // object.
            get { return (DayTheme)GetProperty(nameof(Day)); }
            set { SetProperty(value, nameof(Day)); }
        }

        [DoNotObfuscate]
        internal bool ShouldSerializeDay()
        {
            // True only when some value inside the nested style differs from its default, so an
            // untouched day style produces no designer output.
            return !Day.IsDefault;
        }

        [DoNotObfuscate]
        internal void ResetDay()
        {
            // Resets values on the existing DayTheme instead of assigning a new one, so anything
            // holding the old reference sees the reset values.
            Day.Reset();
        }

        /// <summary>
        /// Gets styles which determine the appearance of title elements on the screen.
        /// </summary>
        [C1Description("CalendarTheme.Titles", "Gets styles which determine the appearance of title elements on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TitleTheme Titles
        {
            get { return (TitleTheme)GetProperty(nameof(Titles)); }
            set { SetProperty(value, nameof(Titles)); }
        }

        [DoNotObfuscate]
        internal bool ShouldSerializeTitles()
        {
            return !Titles.IsDefault;
        }

        [DoNotObfuscate]
        internal void ResetTitles()
        {
            Titles.Reset();
        }

        /// <summary>
        /// Gets styles which determine the appearance of navigation elements on the screen.
        /// </summary>
        [C1Description("CalendarTheme.NavigationButtons", "Gets styles which determine the appearance of navigation elements on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NavigationButtonsTheme NavigationButtons
        {
            get { return (NavigationButtonsTheme)GetProperty(nameof(NavigationButtons)); }
            set { SetProperty(value, nameof(NavigationButtons)); }
        }

        [DoNotObfuscate]
        internal bool ShouldSerializeNavigationButtons()
        {
            return !NavigationButtons.IsDefault;
        }

        [DoNotObfuscate]
        internal void ResetNavigationButtons()
        {
            NavigationButtons.Reset();
        }

        /// <summary>
        /// Gets style contains display common attributes that determine the appearance of control on the screen.
        /// </summary>
        [C1Description("CalendarTheme.Common", "Gets style contains display common attributes that determine the appearance of control on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CommonStyle Common
        {
            get { return (CommonStyle)GetProperty(nameof(Common)); }
            set { SetProperty(value, nameof(Common)); }
        }

        [DoNotObfuscate]
        internal bool ShouldSerializeCommon()
        {
            return !Common.IsDefault;
        }

        [DoNotObfuscate]
        internal void ResetCommon()
        {
            Common.Reset();
        }

        /// <summary>
        /// Internal, unlike the four styles above, yet stored, tested and reset the same way; the
        /// constructor's styled-property table lists it by the same name.
        /// </summary>
        [DoNotObfuscate]
        internal ButtonStyle Button
        {
            get { return (ButtonStyle)GetProperty(nameof(Button)); }
            set { SetProperty(value, nameof(Button)); }
        }

        [DoNotObfuscate]
        internal bool ShouldSerializeButton()
        {
            return !Button.IsDefault;
        }

        [DoNotObfuscate]
        internal void ResetButton()
        {
            Button.Reset();
        }

        [DoNotObfuscate]
        internal TextBoxStyle TextBox
        {
            get { return (TextBoxStyle)GetProperty(nameof(TextBox)); }
            set { SetProperty(value, nameof(TextBox)); }
        }

        [DoNotObfuscate]
        internal bool ShouldSerializeTextBox()
        {
            return !TextBox.IsDefault;
        }

        [DoNotObfuscate]
        internal void ResetTextBox()
        {
            TextBox.Reset();
        }
    }
}
