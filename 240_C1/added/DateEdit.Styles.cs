using System.ComponentModel;
using C1.Win.Themes;
using C1.Win.Input.Styles;
using C1.Win.Calendar.UI;
using ButtonStyle = C1.Win.Input.Styles.ButtonStyle;

namespace C1.Win.Calendar.DateEdit
{
    /// <summary>
    /// The styles of the date edit: the editor part and the drop-down calendar.
    /// </summary>
    public class DateEditStyles : BaseC1FrameworkStyle
    {
        internal DateEditStyles(DateEditThemeProvider provider) : base(provider)
        {
            Root = @"GaldaZo\C1DateEdit";
            Editor = new DateEditorStyles();
        }

        /// <summary>Gets or sets the styles of the editor part.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DropDownControlStyles Editor
        {
            get { return (DropDownControlStyles)GetProperty(nameof(Editor)); }
            set { SetProperty(value, nameof(Editor)); }
        }

        /// <summary>Gets the styles of the drop-down calendar, held by the calendar's own theme provider.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DropDownCalendarStyle Calendar => (ThemeProvider as ICalendarHolder)?.Calendar.CurrentTheme as DropDownCalendarStyle;

        private class DateEditorStyles : DropDownControlStyles
        {
            public DateEditorStyles() : base(null)
            {
            }
        }
    }

    /// <summary>
    /// The styles of the date edit's drop-down calendar: the calendar's styles and the clear button.
    /// </summary>
    public class DropDownCalendarStyle : CalendarTheme
    {
        internal DropDownCalendarStyle(DropDownCalendarThemeProvider provider) : base(provider)
        {
            ClearButton = new ClearButtonStyle();
        }

        /// <summary>Gets or sets the style of the clear button.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ClearButtonStyle ClearButton
        {
            get { return (ClearButtonStyle)GetProperty(nameof(ClearButton)); }
            set { SetProperty(value, nameof(ClearButton)); }
        }
    }

    /// <summary>The style of the clear button: a button style with padding and margins.</summary>
    public class ClearButtonStyle : ButtonStyle
    {
        internal ClearButtonStyle()
        {
        }

        /// <summary>Gets or sets the padding of the button.</summary>
        public C1.Framework.Thickness Padding
        {
            get { return (C1.Framework.Thickness)GetProperty(nameof(Padding)); }
            set { SetProperty(value, nameof(Padding)); }
        }

        /// <summary>Gets or sets the margins of the button.</summary>
        public C1.Framework.Thickness Margins
        {
            get { return (C1.Framework.Thickness)GetProperty(nameof(Margins)); }
            set { SetProperty(value, nameof(Margins)); }
        }
    }
}
