// Written from their callers (231's colour picker: its advanced part's numeric boxes and its hex colour box,
// a C1TextBoxBase; 141's numeric editor, a C1NumericBox with a format); no part holds the input assembly's numeric box or the text box base's select-on-focus.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BELVIVAN.Core;

namespace BELVIVAN.Input
{
    /// <summary>
    /// When a numeric box keeps its value within its Minimum and Maximum.
    /// </summary>
    public enum RangeValidationMode
    {
        /// <summary>The value is not checked against the range.</summary>
        Never,
        /// <summary>Every value set is brought within the range.</summary>
        Always,
    }

    /// <summary>
    /// When a text box selects its text as it gets the keyboard focus.
    /// </summary>
    public enum SelectOnFocusCondition
    {
        /// <summary>The text is not selected.</summary>
        Never,
        /// <summary>The text is always selected.</summary>
        Always,
        /// <summary>The text is selected when nothing is selected and the caret is at the start.</summary>
        OnEmpty,
    }

    /// <summary>
    /// Edits a number.
    /// </summary>
    public class C1NumericBox : Control
    {
        /// <summary>
        /// Identifies the <see cref="Value"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value), typeof(double), typeof(C1NumericBox),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((C1NumericBox)d).OnValueChanged((double)e.OldValue, (double)e.NewValue), (d, v) => ((C1NumericBox)d).CoerceToRange((double)v)));

        /// <summary>
        /// Identifies the <see cref="Minimum"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            nameof(Minimum), typeof(double), typeof(C1NumericBox), new PropertyMetadata(double.MinValue, OnRangeChanged));

        /// <summary>
        /// Identifies the <see cref="Maximum"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            nameof(Maximum), typeof(double), typeof(C1NumericBox), new PropertyMetadata(double.MaxValue, OnRangeChanged));

        /// <summary>
        /// Identifies the <see cref="RangeValidationMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RangeValidationModeProperty = DependencyProperty.Register(
            nameof(RangeValidationMode), typeof(RangeValidationMode), typeof(C1NumericBox), new PropertyMetadata(RangeValidationMode.Never, OnRangeChanged));

        /// <summary>
        /// Identifies the <see cref="Format"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FormatProperty = DependencyProperty.Register(
            nameof(Format), typeof(string), typeof(C1NumericBox), new PropertyMetadata("F0"), IsValidFormat);

        /// <summary>
        /// Identifies the <see cref="AllowNull"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowNullProperty = DependencyProperty.Register(
            nameof(AllowNull), typeof(bool), typeof(C1NumericBox), new PropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="Increment"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IncrementProperty = DependencyProperty.Register(
            nameof(Increment), typeof(double), typeof(C1NumericBox), new PropertyMetadata(1.0));

        /// <summary>
        /// Identifies the <see cref="Interval"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IntervalProperty = DependencyProperty.Register(
            nameof(Interval), typeof(int), typeof(C1NumericBox), new PropertyMetadata(50));

        static C1NumericBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1NumericBox), new FrameworkPropertyMetadata(typeof(C1NumericBox)));
        }

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public RangeValidationMode RangeValidationMode
        {
            get { return (RangeValidationMode)GetValue(RangeValidationModeProperty); }
            set { SetValue(RangeValidationModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the numeric format string the value is shown with, such as "F2"; a string that is not a
        /// numeric format is refused (ArgumentException).
        /// </summary>
        public string Format
        {
            get { return (string)GetValue(FormatProperty); }
            set { SetValue(FormatProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the box may be left empty.
        /// </summary>
        public bool AllowNull
        {
            get { return (bool)GetValue(AllowNullProperty); }
            set { SetValue(AllowNullProperty, value); }
        }

        /// <summary>
        /// Gets or sets the amount an up or down step adds to or takes from the value.
        /// </summary>
        public double Increment
        {
            get { return (double)GetValue(IncrementProperty); }
            set { SetValue(IncrementProperty, value); }
        }

        /// <summary>
        /// Gets or sets the milliseconds between the repeated steps of a held button.
        /// </summary>
        public int Interval
        {
            get { return (int)GetValue(IntervalProperty); }
            set { SetValue(IntervalProperty, value); }
        }

        /// <summary>
        /// A format is valid when a number can be written with it.
        /// </summary>
        private static bool IsValidFormat(object value)
        {
            try
            {
                1.5.ToString((string)value, System.Globalization.CultureInfo.InvariantCulture);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// Occurs when the value changes.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<double>> ValueChanged;

        protected virtual void OnValueChanged(double oldValue, double newValue)
        {
            ValueChanged?.Invoke(this, new PropertyChangedEventArgs<double>() { OldValue = oldValue, NewValue = newValue });
        }

        private static void OnRangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(ValueProperty);
        }

        /// <summary>
        /// With RangeValidationMode.Always, a value below Minimum becomes Minimum and one above Maximum becomes Maximum.
        /// </summary>
        private double CoerceToRange(double value)
        {
            if (RangeValidationMode != RangeValidationMode.Always)
                return value;
            if (value < Minimum)
                return Minimum;
            if (value > Maximum)
                return Maximum;
            return value;
        }
    }

    public partial class C1TextBoxBase
    {
        /// <summary>
        /// Identifies the <see cref="SelectOnFocus"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectOnFocusProperty = DependencyProperty.Register(
            nameof(SelectOnFocus), typeof(SelectOnFocusCondition), typeof(C1TextBoxBase), new PropertyMetadata(SelectOnFocusCondition.Always));

        /// <summary>
        /// Gets or sets when the text is selected as the box gets the keyboard focus.
        /// </summary>
        public SelectOnFocusCondition SelectOnFocus
        {
            get { return (SelectOnFocusCondition)GetValue(SelectOnFocusProperty); }
            set { SetValue(SelectOnFocusProperty, value); }
        }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            DoSelectOnFocus();
        }

        /// <summary>
        /// Selects the text as SelectOnFocus says.
        /// </summary>
        internal virtual void DoSelectOnFocus()
        {
            if (SelectOnFocus == SelectOnFocusCondition.Always ||
                (SelectOnFocus == SelectOnFocusCondition.OnEmpty && SelectionStart == 0 && SelectionLength == 0))
            {
                SelectAll();
            }
        }
    }
}
