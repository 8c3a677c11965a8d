using C1.Chart;
using C1.Chart.Finance;
using C1.Win.Chart.Localization;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using Chart = C1.Win.Chart;
using FlexChart = C1.Win.Chart.FlexChart;

namespace C1.Win.Chart.Finance
{
    /// <summary>
    /// Defines a Fibonacci object that can be used to plot on a <see cref='FlexChart'/>.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Fibonacci : Series, IFibonacci
    {
        #region Fields
        /// <summary>
        /// MaxX and MinX stay null until set; null means the x-axis bounds are used. They are
        /// compared by reference, so setting an equal boxed value again still invalidates.
        /// </summary>
        private object _maxX, _minX;
        /// <summary>
        /// NaN marks Low and High as unset, so they are taken from the data. NaN never equals
        /// itself, so assigning NaN again always passes the change check and invalidates.
        /// </summary>
        private double _low = double.NaN, _high = double.NaN;
        private LabelPosition _labelPosition = LabelPosition.Left;
        private bool _uptrend = true;
        /// <summary>
        /// Default levels are percentages from 0 to 100, so 61.8 means 61.8% of the distance
        /// between Low and High.
        /// </summary>
        private double[] _levels = new double[] { 0, 23.6, 38.2, 50.0, 61.8, 100.0 };
        #endregion

        #region Ctors
        #endregion

        #region Public properties
        /// <summary>
        /// Gets or sets the low value of Fibonacci tool. If not specified, the low value is calculated based on data values provided by ItemsSource.
        /// </summary>
        [C1Description("Fibonacci.Low", "Gets or sets the low value of Fibonacci tool. If not specified, the low value is calculated based on data values provided by ItemsSource.")]
        public double Low
        {
            get { return _low; }
            set
            {
                if (_low != value)
                {
                    _low = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the high value of Fibonacci tool. If not specified, the high value is calculated based on data values provided by the ItemsSource.
        /// </summary>
        [C1Description("Fibonacci.High", "Gets or sets the high value of Fibonacci tool. If not specified, the high value is calculated based on data values provided by the ItemsSource.")]
        public double High
        {
            get { return _high; }
            set
            {
                if (_high != value)
                {
                    _high = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the label position for levels in Fibonacci tool.
        /// </summary>
        [C1Description("Fibonacci.LabelPosition", "Gets or sets the label position for levels in Fibonacci tool.")]
        public LabelPosition LabelPosition
        {
            get { return _labelPosition; }
            set
            {
                if (_labelPosition != value)
                {
                    _labelPosition = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether to create uptrending Fibonacci tool. Default value is true(uptrend).
        /// If the value is false, the downtrending levels are plotted.
        /// </summary>
        [C1Description("Fibonacci.Uptrend", "Gets or sets a value indicating whether to create uptrending Fibonacci tool. Default value is true(uptrend). If the value is false, the downtrending levels are plotted.")]
        public bool Uptrend
        {
            get { return _uptrend; }
            set
            {
                if (_uptrend != value)
                {
                    _uptrend = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the array of levels for plotting.
        /// </summary>
        [C1Description("Fibonacci.Levels", "Gets or sets the array of levels for plotting.")]
        public double[] Levels
        {
            get { return _levels; }
            set
            {
                // This compares array references only. Editing the elements of the current array
                // in place raises no Invalidate, so assign a new array to force a redraw.
                if (_levels != value)
                {
                    _levels = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the x maximum value of the Fibonacci tool. If not specified, current maximum of x-axis is used.
        /// The value can be specified as a number or Date object.
        /// </summary>
        [C1Description("Fibonacci.MaxX", "Gets or sets the x maximum value of the Fibonacci tool. If not specified, current maximum of x-axis is used. The value can be specified as a number or Date object.")]
        public object MaxX
        {
            get { return _maxX; }
            set
            {
                // Boxed numbers and dates are compared by reference, so an equal value in a new
                // box still counts as a change.
                if (_maxX != value)
                {
                    _maxX = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the x minimum value of the Fibonacci tool. If not specified, current minimum of x-axis is used.
        /// The value can be specified as a number or Date object.
        /// </summary>
        [C1Description("Fibonacci.MinX", "Gets or sets the x minimum value of the Fibonacci tool. If not specified, current minimum of x-axis is used. The value can be specified as a number or Date object.")]
        public object MinX
        {
            get { return _minX; }
            set
            {
                if (_minX != value)
                {
                    _minX = value;
                    Invalidate();
                }
            }
        }
        #endregion

        #region Protected/Internal methods
        /// <summary>
        /// The tool is drawn over a Scatter series, whatever financial chart type is active.
        /// </summary>
        protected override ChartType? GetChartType()
        {
            return C1.Chart.ChartType.Scatter;
        }
        #endregion
    }
}
