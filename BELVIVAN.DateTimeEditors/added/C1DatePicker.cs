// Written from the callers in part 219 (the date editor of the Gantt view's dialogs and filter row) and part 244 (the
// viewer's date parameter section). No WPF part holds a date picker (BELVIVAN.Input and BELVIVAN.Calendar have none);
// WPF's DatePicker gives what the callers use (SelectedDate, SelectedDateProperty, SelectedDateChanged,
// IsDropDownOpen). One class serves both parts.
using System;
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.DateTimeEditors
{
    /// <summary>
    /// An editor of a date with a drop-down calendar.
    /// </summary>
    public class C1DatePicker : DatePicker
    {
        static C1DatePicker()
        {
            // WPF's own coercion (the selectable range) runs after the null test.
            var coerceDate = SelectedDateProperty.GetMetadata(typeof(DatePicker)).CoerceValueCallback;
            SelectedDateProperty.OverrideMetadata(typeof(C1DatePicker), new FrameworkPropertyMetadata
            {
                CoerceValueCallback = (d, value) =>
                {
                    var picker = (C1DatePicker)d;
                    if (value == null && !picker.AllowNull)
                        value = picker.SelectedDate;
                    return coerceDate != null ? coerceDate(d, value) : value;
                }
            });
        }

        /// <summary>
        /// Identifies the <see cref="AllowNull"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowNullProperty = DependencyProperty.Register(
            nameof(AllowNull), typeof(bool), typeof(C1DatePicker), new PropertyMetadata(true));

        /// <summary>
        /// Gets or sets whether the date can be cleared; when false, clearing it keeps the date it had.
        /// </summary>
        public bool AllowNull
        {
            get { return (bool)GetValue(AllowNullProperty); }
            set { SetValue(AllowNullProperty, value); }
        }
    }
}
