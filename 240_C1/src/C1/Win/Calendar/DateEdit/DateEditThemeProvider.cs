/*
 * Builds the default look of the date editor from system colors and owns a nested drop-down
 * calendar theme provider, which it creates only on first use. Once the calendar provider exists,
 * its PropertyChanged events are forwarded through CalendarStyleChanged. Themes reach it in two
 * ways: the inner theme is applied when it is created, and ApplyCalendarTheme passes later themes
 * on. Dispose unhooks the calendar provider and disposes it.
 */
using C1.Win.Themes;
using C1.Win.Input.Styles;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.Localization;
using C1.Win.Calendar.Localization;

namespace C1.Win.Calendar.DateEdit
{
    internal class DateEditThemeProvider : BaseThemeProvider, ICalendarHolder
    {
        private DropDownCalendarThemeProvider _calendar = null;

        /// <summary>
        /// Sets colors on the state objects the new DateEditStyles exposes for the editor and its
        /// drop-down button, then returns that same instance as the empty theme.
        /// </summary>
        protected override BaseStyle CreateEmptyTheme()
        {
            DateEditStyles style = new DateEditStyles(this);
            var editor = style.Editor;
            editor.Padding = new Framework.Thickness(3);
            editor.Margins = new Framework.Thickness(3);
            editor.Border = new Framework.Thickness(1);
            editor.MarkEmptyColor = Color.Red;
            var defaultState = editor.Default;
            defaultState.BackColor = SystemColors.Window;
            defaultState.ForeColor = SystemColors.WindowText;
            defaultState.BorderColor = ControlPaint.Light(SystemColors.WindowFrame, 0.3f);
            editor.Hot.BorderColor = ControlPaint.Dark(SystemColors.WindowFrame, 0.7f);
            editor.Focused.BorderColor = SystemColors.Highlight;
            editor.Readonly.BackColor = SystemColors.Control;
            var disableState = editor.Disabled;
            disableState.ForeColor = SystemColors.GrayText;
            disableState.BackColor = SystemColors.Control;
            // The disabled border uses a larger lightening factor than the default border's 0.3f,
            // so it is drawn lighter.
            disableState.BorderColor = ControlPaint.Light(SystemColors.WindowFrame, 1.35f);

            var button = editor.Button;
            var dbDefault = button.Default;
            dbDefault.BackColor = SystemColors.Window;
            dbDefault.ForeColor = SystemColors.WindowText;
            dbDefault.BorderColor = SystemColors.Window;
            var dbHot = button.Hot;
            dbHot.BackColor = SystemColors.GradientInactiveCaption;
            dbHot.BorderColor = SystemColors.HotTrack;
            var pressed = editor.Button.Pressed;
            pressed.BackColor = SystemColors.GradientActiveCaption;
            pressed.BorderColor = SystemColors.HotTrack;
            var hotPressed = button.HotPressed;
            hotPressed.BackColor = SystemColors.GradientActiveCaption;
            hotPressed.BorderColor = SystemColors.HotTrack;

            var dbDisable = button.Disabled;
            dbDisable.ForeColor = SystemColors.ScrollBar;
            dbDisable.BackColor = SystemColors.ControlDark;
            return style;
        }

        public event PropertyChangedEventHandler CalendarStyleChanged;
        /// <summary>
        /// Raised with the original sender, so handlers see the calendar provider rather than this
        /// instance.
        /// </summary>
        private void OnCalendarStyleChanged(object sender, PropertyChangedEventArgs e)
        {
            CalendarStyleChanged?.Invoke(sender, e);
        }
        /// <summary>
        /// Gets calendar theme styles.
        /// </summary>
        public DropDownCalendarThemeProvider Calendar
        {
            get
            {
                // The handler is attached before ApplyTheme, so any change raised while the
                // current inner theme is applied is already forwarded.
                if(_calendar == null)
                {
                    _calendar = new DropDownCalendarThemeProvider(Control);
                    _calendar.PropertyChanged += OnCalendarStyleChanged;
                    if (InnerTheme != null)
                        _calendar.ApplyTheme(InnerTheme);
                }
                return _calendar;
            }
        }
        /// <inheritdoc/>
        public void ApplyCalendarTheme(object theme)
        {
            // Before Calendar has been read there is no calendar provider, so the theme is dropped
            // here; the getter applies InnerTheme when the provider is created later.
            _calendar?.ApplyTheme(theme);
        }
        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribing first stops the disposed provider from holding a handler that
                // points back at this instance.
                if(_calendar != null)
                {
                    _calendar.PropertyChanged -= OnCalendarStyleChanged;
                    _calendar.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
