// Written from the callers in part 244 (the viewer's time parameter section): an editor of a time of day, with the
// members the section calls (Value, AllowNull, ValueChanged). No WPF part holds it; WPF's TextBox gives the text
// editing, and the typed text is read into Value when it is committed (Enter or leaving the editor).
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BELVIVAN.Core;

namespace BELVIVAN.DateTimeEditors
{
    /// <summary>
    /// An editor of a time of day.
    /// </summary>
    public class C1TimeEditor : TextBox
    {
        /// <summary>
        /// Identifies the <see cref="Value"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value), typeof(TimeSpan?), typeof(C1TimeEditor),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged, CoerceValue));

        /// <summary>
        /// Identifies the <see cref="AllowNull"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowNullProperty = DependencyProperty.Register(
            nameof(AllowNull), typeof(bool), typeof(C1TimeEditor), new PropertyMetadata(true));

        /// <summary>
        /// Gets or sets the time shown in the editor (null when none).
        /// </summary>
        public TimeSpan? Value
        {
            get { return (TimeSpan?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the time can be cleared; when false, clearing it keeps the time it had.
        /// </summary>
        public bool AllowNull
        {
            get { return (bool)GetValue(AllowNullProperty); }
            set { SetValue(AllowNullProperty, value); }
        }

        /// <summary>
        /// Occurs when <see cref="Value"/> changes.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<TimeSpan?>> ValueChanged;

        private static object CoerceValue(DependencyObject d, object value)
        {
            var editor = (C1TimeEditor)d;
            return value == null && !editor.AllowNull ? editor.Value : value;
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var editor = (C1TimeEditor)d;
            editor.ShowValue();
            editor.ValueChanged?.Invoke(editor, new PropertyChangedEventArgs<TimeSpan?> { OldValue = (TimeSpan?)e.OldValue, NewValue = (TimeSpan?)e.NewValue });
        }

        // The time is written with the culture's long time pattern.
        private void ShowValue()
        {
            var value = Value;
            Text = value.HasValue ? DateTime.Today.Add(value.Value).ToString("T", CultureInfo.CurrentCulture) : string.Empty;
        }

        // Reads the typed text into Value: empty text clears it, a time (in the culture's form, or as a time span)
        // sets it, anything else puts the current value's text back.
        private void CommitText()
        {
            var text = Text.Trim();
            DateTime time;
            TimeSpan span;
            if (text.Length == 0)
                Value = null;
            else if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.NoCurrentDateDefault, out time))
                Value = time.TimeOfDay;
            else if (TimeSpan.TryParse(text, CultureInfo.CurrentCulture, out span) && span >= TimeSpan.Zero && span < TimeSpan.FromDays(1))
                Value = span;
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
