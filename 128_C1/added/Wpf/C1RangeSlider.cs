using System;
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.Input
{
    /// <summary>
    /// A slider with two thumbs that selects the range <see cref="LowerValue"/>..<see cref="UpperValue"/>
    /// inside <see cref="Minimum"/>..<see cref="Maximum"/>; the chart's axis scrollbar
    /// (<see cref="BELVIVAN.Chart.Interaction.C1AxisScrollbar"/>) is built on it. Values are kept inside the
    /// range and the lower value never passes the upper one.
    /// </summary>
    public class C1RangeSlider : Control
    {
        /// <summary>Identifies the <see cref="Minimum"/> dependency property.</summary>
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            "Minimum", typeof(double), typeof(C1RangeSlider), new PropertyMetadata(0.0, OnRangeChanged));

        /// <summary>Identifies the <see cref="Maximum"/> dependency property.</summary>
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            "Maximum", typeof(double), typeof(C1RangeSlider), new PropertyMetadata(100.0, OnRangeChanged));

        /// <summary>Identifies the <see cref="LowerValue"/> dependency property.</summary>
        public static readonly DependencyProperty LowerValueProperty = DependencyProperty.Register(
            "LowerValue", typeof(double), typeof(C1RangeSlider), new PropertyMetadata(0.0, OnValuePropertyChanged, CoerceLowerValue));

        /// <summary>Identifies the <see cref="UpperValue"/> dependency property.</summary>
        public static readonly DependencyProperty UpperValueProperty = DependencyProperty.Register(
            "UpperValue", typeof(double), typeof(C1RangeSlider), new PropertyMetadata(100.0, OnValuePropertyChanged, CoerceUpperValue));

        /// <summary>Identifies the <see cref="ValueChange"/> dependency property.</summary>
        public static readonly DependencyProperty ValueChangeProperty = DependencyProperty.Register(
            "ValueChange", typeof(double), typeof(C1RangeSlider), new PropertyMetadata(0.0));

        /// <summary>Identifies the <see cref="Orientation"/> dependency property.</summary>
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register(
            "Orientation", typeof(Orientation), typeof(C1RangeSlider), new PropertyMetadata(Orientation.Horizontal));

        static C1RangeSlider()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1RangeSlider), new FrameworkPropertyMetadata(typeof(C1RangeSlider)));
        }

        /// <summary>Gets or sets the smallest value of the range.</summary>
        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        /// <summary>Gets or sets the largest value of the range.</summary>
        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        /// <summary>Gets or sets the value of the lower thumb.</summary>
        public double LowerValue
        {
            get { return (double)GetValue(LowerValueProperty); }
            set { SetValue(LowerValueProperty, value); }
        }

        /// <summary>Gets or sets the value of the upper thumb.</summary>
        public double UpperValue
        {
            get { return (double)GetValue(UpperValueProperty); }
            set { SetValue(UpperValueProperty, value); }
        }

        /// <summary>Gets or sets the width of the selected range that a thumb move keeps.</summary>
        public double ValueChange
        {
            get { return (double)GetValue(ValueChangeProperty); }
            set { SetValue(ValueChangeProperty, value); }
        }

        /// <summary>Gets or sets whether the slider lies horizontally or vertically.</summary>
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>Occurs after <see cref="LowerValue"/> or <see cref="UpperValue"/> changes.</summary>
        public event EventHandler ValueChanged;

        /// <summary>Raises <see cref="ValueChanged"/>.</summary>
        protected virtual void OnValueChanged(EventArgs e)
        {
            var handler = ValueChanged;
            if (handler != null)
                handler(this, e);
        }

        private static object CoerceLowerValue(DependencyObject d, object value)
        {
            var slider = (C1RangeSlider)d;
            double v = (double)value;
            v = Math.Max(slider.Minimum, Math.Min(v, slider.Maximum));
            return Math.Min(v, slider.UpperValue);
        }

        private static object CoerceUpperValue(DependencyObject d, object value)
        {
            var slider = (C1RangeSlider)d;
            double v = (double)value;
            v = Math.Max(slider.Minimum, Math.Min(v, slider.Maximum));
            return Math.Max(v, slider.LowerValue);
        }

        private static void OnRangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(UpperValueProperty);
            d.CoerceValue(LowerValueProperty);
        }

        private static void OnValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1RangeSlider)d).OnValueChanged(EventArgs.Empty);
        }
    }
}
