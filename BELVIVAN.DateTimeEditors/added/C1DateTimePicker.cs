// Written from the callers in part 244 (the viewer's date-time parameter section): an editor of a date with its time
// of day, with the members the section calls (DateTime, AllowNull, DateTimeChanged). No WPF part holds it; WPF's
// TextBox gives the text editing, and the typed text is read into DateTime when it is committed (Enter or leaving
// the editor).
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BELVIVAN.Core;

namespace BELVIVAN.DateTimeEditors
{
    /// <summary>
    /// An editor of a date and a time of day.
    /// </summary>
    public class C1DateTimePicker : TextBox
    {
        /// <summary>
        /// Identifies the <see cref="DateTime"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DateTimeProperty = DependencyProperty.Register(
            nameof(DateTime), typeof(DateTime?), typeof(C1DateTimePicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnDateTimeChanged, CoerceDateTime));

        /// <summary>
        /// Identifies the <see cref="AllowNull"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowNullProperty = DependencyProperty.Register(
            nameof(AllowNull), typeof(bool), typeof(C1DateTimePicker), new PropertyMetadata(true));

        /// <summary>
        /// Gets or sets the date and time shown in the editor (null when none).
        /// </summary>
        public DateTime? DateTime
        {
            get { return (DateTime?)GetValue(DateTimeProperty); }
            set { SetValue(DateTimeProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the value can be cleared; when false, clearing it keeps the value it had.
        /// </summary>
        public bool AllowNull
        {
            get { return (bool)GetValue(AllowNullProperty); }
            set { SetValue(AllowNullProperty, value); }
        }

        /// <summary>
        /// Occurs when <see cref="DateTime"/> changes.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<DateTime?>> DateTimeChanged;

        private static object CoerceDateTime(DependencyObject d, object value)
        {
            var picker = (C1DateTimePicker)d;
            return value == null && !picker.AllowNull ? picker.DateTime : value;
        }

        private static void OnDateTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var picker = (C1DateTimePicker)d;
            picker.ShowValue();
            picker.DateTimeChanged?.Invoke(picker, new PropertyChangedEventArgs<DateTime?> { OldValue = (DateTime?)e.OldValue, NewValue = (DateTime?)e.NewValue });
        }

        // The value is written with the culture's short date and long time patterns.
        private void ShowValue()
        {
            var value = DateTime;
            Text = value.HasValue ? value.Value.ToString("G", CultureInfo.CurrentCulture) : string.Empty;
        }

        // Reads the typed text into DateTime: empty text clears it, a date (with or without a time) sets it,
        // anything else puts the current value's text back.
        private void CommitText()
        {
            var text = Text.Trim();
            System.DateTime value;
            if (text.Length == 0)
                DateTime = null;
            else if (System.DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out value))
                DateTime = value;
            ShowValue();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                CommitText();
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            CommitText();
            base.OnLostKeyboardFocus(e);
        }
    }
}
