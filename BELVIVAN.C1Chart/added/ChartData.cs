// Written from its callers (203's OLAP chart and its tooltip converters): the older WPF chart's data: its series, the
// names of the points (a pie's slices), the axes of its view, and the point a tooltip shows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;

namespace BELVIVAN.C1Chart
{
    /// <summary>
    /// The chart's series and the names of their points.
    /// </summary>
    public class ChartData
    {
        readonly C1Chart _chart;
        IEnumerable _itemNames;

        internal ChartData(C1Chart chart)
        {
            _chart = chart;
            Children = new ObservableCollection<DataSeries>();
            Children.CollectionChanged += (s, e) => _chart.Invalidate();
        }

        /// <summary>Gets the series.</summary>
        public ObservableCollection<DataSeries> Children { get; private set; }

        /// <summary>Gets or sets the names of the points, by index (a pie's slices).</summary>
        public IEnumerable ItemNames
        {
            get { return _itemNames; }
            set { _itemNames = value; _chart.Invalidate(); }
        }

        internal string GetItemName(int index)
        {
            if (_itemNames == null) return null;
            int i = 0;
            foreach (var item in _itemNames)
            {
                if (i++ == index) return item == null ? null : item.ToString();
            }
            return null;
        }
    }

    /// <summary>
    /// A series of values, plotted in the chart's type.
    /// </summary>
    public class DataSeries : FrameworkElement
    {
        /// <summary>Gets or sets the series' name (the legend's text).</summary>
        public string Label { get; set; }

        /// <summary>Gets or sets the series' values.</summary>
        public IEnumerable ValuesSource { get; set; }

        /// <summary>Gets or sets the template of a point's tooltip (its content is the <see cref="DataPoint"/>).</summary>
        public DataTemplate PointTooltipTemplate { get; set; }

        /// <summary>The values as numbers (a value that is not a number is NaN: a gap).</summary>
        internal List<double> GetValues()
        {
            var values = new List<double>();
            if (ValuesSource == null) return values;
            foreach (var v in ValuesSource)
            {
                double d;
                if (v is double) d = (double)v;
                else if (v == null || v == DBNull.Value) d = double.NaN;
                else
                {
                    try { d = Convert.ToDouble(v, CultureInfo.InvariantCulture); }
                    catch (FormatException) { d = double.NaN; }
                    catch (InvalidCastException) { d = double.NaN; }
                }
                values.Add(d);
            }
            return values;
        }
    }

    /// <summary>
    /// A point of a series, as its tooltip shows it.
    /// </summary>
    public class DataPoint
    {
        internal DataPoint(DataSeries series, int pointIndex, string name, double value)
        {
            Series = series;
            PointIndex = pointIndex;
            Name = name;
            Value = value;
        }

        /// <summary>Gets the series of the point.</summary>
        public DataSeries Series { get; private set; }
        /// <summary>Gets the point's index in its series.</summary>
        public int PointIndex { get; private set; }
        /// <summary>Gets the point's name (from the chart data's item names).</summary>
        public string Name { get; private set; }
        /// <summary>Gets the point's value.</summary>
        public double Value { get; private set; }
    }

    /// <summary>
    /// The chart's plot: its horizontal and vertical axes, and the further axes added to it.
    /// </summary>
    public class ChartView
    {
        internal ChartView(C1Chart chart)
        {
            AxisX = new Axis { AxisType = AxisType.X, Chart = chart };
            AxisY = new Axis { AxisType = AxisType.Y, Chart = chart };
            Axes = new ObservableCollection<Axis>();
            Axes.CollectionChanged += (s, e) =>
            {
                if (e.NewItems != null)
                    foreach (Axis a in e.NewItems) a.Chart = chart;
                chart.Invalidate();
            };
        }

        /// <summary>Gets the horizontal axis.</summary>
        public Axis AxisX { get; private set; }
        /// <summary>Gets the vertical axis.</summary>
        public Axis AxisY { get; private set; }
        /// <summary>Gets the further axes (each labels the plot with its own items).</summary>
        public ObservableCollection<Axis> Axes { get; private set; }
    }

    /// <summary>
    /// The scroll bar of an axis shown in part (its Scale below 1): it picks the part shown.
    /// </summary>
    public class AxisScrollBar : ScrollBar
    {
        /// <summary>Makes a scroll bar over the range 0 to 1.</summary>
        public AxisScrollBar()
        {
            Minimum = 0;
            Maximum = 1;
        }
    }

    /// <summary>
    /// The data of an axis' AnnoCreated event: a label the axis made and the canvas it stands on.
    /// </summary>
    public class AnnoCreatedEventArgs : EventArgs
    {
        internal AnnoCreatedEventArgs(object label, Canvas canvas, double value)
        {
            Label = label;
            Canvas = canvas;
            Value = value;
        }

        /// <summary>Gets or sets the label's element.</summary>
        public object Label { get; set; }
        /// <summary>Gets the canvas of the axis' labels.</summary>
        public Canvas Canvas { get; private set; }
        /// <summary>Gets the value the label stands at.</summary>
        public double Value { get; private set; }
    }

    /// <summary>
    /// An axis: its labels (numbers, or the items of its ItemsSource at their values), its line, ticks and grid lines.
    /// </summary>
    public class Axis
    {
        FrameworkElement _scrollBar;
        double _scale = 1;

        internal C1Chart Chart { get; set; }

        /// <summary>Gets or sets the direction the axis measures.</summary>
        public AxisType AxisType { get; set; }
        /// <summary>Gets or sets whether the axis is shown.</summary>
        public bool Visible { get; set; } = true;
        /// <summary>Gets or sets the items the axis labels the plot with (null: numbers).</summary>
        public IEnumerable ItemsSource { get; set; }
        /// <summary>Gets or sets the binding of an item's label text.</summary>
        public BindingBase ItemsLabelBinding { get; set; }
        /// <summary>Gets or sets the binding of an item's value (where its label stands).</summary>
        public BindingBase ItemsValueBinding { get; set; }
        /// <summary>Gets or sets the brush of the major grid lines (null: none).</summary>
        public Brush MajorGridStroke { get; set; }
        /// <summary>Gets or sets the dash pattern of the major grid lines.</summary>
        public DoubleCollection MajorGridStrokeDashes { get; set; }
        /// <summary>Gets or sets the thickness of the major grid lines.</summary>
        public double MajorGridStrokeThickness { get; set; } = 1;
        /// <summary>Gets or sets the brush of the minor ticks (null: none).</summary>
        public Brush MinorTickStroke { get; set; }
        /// <summary>Gets or sets the length of the major ticks.</summary>
        public double MajorTickThickness { get; set; } = 4;
        /// <summary>Gets or sets the format of numeric labels.</summary>
        public string AnnoFormat { get; set; }
        /// <summary>Gets or sets the angle of the labels, in degrees.</summary>
        public double AnnoAngle { get; set; }
        /// <summary>Gets or sets whether the axis runs from its end to its start.</summary>
        public bool Reversed { get; set; }
        /// <summary>Gets or sets where the axis crosses the other one, 0 to 1 along it.</summary>
        public double Value { get; set; }
        /// <summary>Gets or sets the side of the plot the axis stands on.</summary>
        public AxisPosition Position { get; set; }
        /// <summary>Gets or sets whether the axis follows the plot's scale of its direction (a labels-only axis).</summary>
        public bool IsDependent { get; set; }
        /// <summary>Gets or sets the axis' line (null: a plain line).</summary>
        public Line AxisLine { get; set; }

        /// <summary>Gets or sets the part of the axis shown, 0 to 1 (1: all of it).</summary>
        public double Scale
        {
            get { return _scale; }
            set { _scale = Math.Max(0.0001, Math.Min(1, value)); if (Chart != null) Chart.Invalidate(); }
        }

        /// <summary>Gets or sets the scroll bar that picks the part shown when <see cref="Scale"/> is below 1.</summary>
        public FrameworkElement ScrollBar
        {
            get { return _scrollBar; }
            set
            {
                var old = _scrollBar as RangeBase;
                if (old != null) old.ValueChanged -= ScrollBar_ValueChanged;
                _scrollBar = value;
                var bar = value as RangeBase;
                if (bar != null) bar.ValueChanged += ScrollBar_ValueChanged;
                if (Chart != null) Chart.Invalidate();
            }
        }

        /// <summary>Occurs for each label the axis makes.</summary>
        public event EventHandler<AnnoCreatedEventArgs> AnnoCreated;

        void ScrollBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (Chart != null) Chart.Invalidate();
        }

        // Where the shown part starts, 0 to 1 of the part not shown.
        internal double ScrollPosition
        {
            get
            {
                var bar = _scrollBar as RangeBase;
                if (bar == null || bar.Maximum <= bar.Minimum) return 0;
                return (bar.Value - bar.Minimum) / (bar.Maximum - bar.Minimum);
            }
        }

        internal void RaiseAnnoCreated(AnnoCreatedEventArgs e)
        {
            if (AnnoCreated != null)
                AnnoCreated(this, e);
        }

        // The label and value of an item, through the axis' bindings (the item itself when there is none).
        internal void ReadItem(object item, out string label, out double value)
        {
            var l = Evaluate(ItemsLabelBinding, item);
            label = l == null ? (item == null ? string.Empty : item.ToString()) : l.ToString();
            var v = Evaluate(ItemsValueBinding, item);
            try { value = v == null ? double.NaN : Convert.ToDouble(v, CultureInfo.InvariantCulture); }
            catch (FormatException) { value = double.NaN; }
            catch (InvalidCastException) { value = double.NaN; }
        }

        static readonly DependencyProperty ValueHolderProperty =
            DependencyProperty.RegisterAttached("ValueHolder", typeof(object), typeof(Axis));

        static object Evaluate(BindingBase binding, object item)
        {
            var b = binding as Binding;
            if (b == null || item == null) return null;
            var copy = new Binding { Path = b.Path, Converter = b.Converter, ConverterParameter = b.ConverterParameter, StringFormat = b.StringFormat, Source = item, Mode = BindingMode.OneTime };
            var holder = new DependencyObjectHolder();
            BindingOperations.SetBinding(holder, ValueHolderProperty, copy);
            var value = holder.GetValue(ValueHolderProperty);
            BindingOperations.ClearBinding(holder, ValueHolderProperty);
            return value;
        }

        sealed class DependencyObjectHolder : DependencyObject
        {
        }
    }
}
